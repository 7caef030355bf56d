/*
 * Fills this object with randomly chosen sprites from a sprite collection, all parented here with
 * shared scale and sorting order. X positions are spread over splitPosition equal bands in turn,
 * so sprites cover the whole width instead of clumping. Y is random over the full range.
 */
using UnityEngine;

public class GeneratorSprite : MonoBehaviour {

    public tk2dSpriteCollectionData spriteData;
    public tk2dSprite spritePrefab;

	public string[] spriteCollections;

	public int totalSprite;

    public Vector3 scaleSprite;

    public Vector2 fromPosition;
    public Vector2 toPosition;

    public int sortingOrder;

    public int splitPosition = 5;

    public void Generate()
    {
        for(int i=0; i < totalSprite; i++)
        {
            tk2dSprite cloudSprite = Object.Instantiate(spritePrefab) as tk2dSprite;
            string spriteName = spriteCollections[Random.Range(0, spriteCollections.Length)];


            cloudSprite.transform.parent = transform;
            cloudSprite.transform.localScale = Vector3.one;

            
            // Sprite i goes into band i % splitPosition. For example, with x from 0 to 10 and 5
            // bands, each band is 2 wide, so sprite 7 lands in band 2, between x 4 and 6.
            int rangeSplit = (i % splitPosition);
            Vector3 rangeBulk = (toPosition - fromPosition) / splitPosition;

            float splitX = Random.Range(fromPosition.x + (rangeSplit * rangeBulk.x), fromPosition.x + ((rangeSplit+1) * rangeBulk.x));
            float splitY = Random.Range(fromPosition.y, toPosition.y);

            Vector3 randomPosition = new Vector3(splitX, splitY, 0);
            cloudSprite.transform.localPosition = randomPosition;
            cloudSprite.SetSprite(spriteData, spriteName);
            cloudSprite.scale = scaleSprite;
            cloudSprite.Build();

            cloudSprite.name = spriteName + "_" + i;
            cloudSprite.SortingOrder = sortingOrder;
            
        }
    }
}
