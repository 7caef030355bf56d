/*
 * Resets local data when its scene starts. It flags a sync, runs the manager setup, empties every
 * table and clears settings. It then starts coroutines that each fetch the latest data for one
 * collection and print a line when one reports success. The saved GameVersion key is deleted last.
 */
using Facebook.Unity;
using UnityEngine;

public class SyncDatabase : MonoBehaviour
{
    private void Start()
    {
        SceneProperties.syncDB = true;
		ZenvirixNaitoManager.Instance.ALLSetup();
		// Tables are emptied before the fetch coroutines start, so the fetches begin against empty
		// tables.
		DBAccess.TruncateAllTable();

		SettingCollections.getInstance().ClearData();
        // StartCoroutine returns at each coroutine's first yield, so the seven fetches run side by
        // side and Start does not wait for them.
        StartCoroutine(StoryConversationCollections.getInstance().getLatestData<StoryConversationCollections>(status =>
        {
            if (status)
                print("Latest StoryConversationCollections is exist");
        }));
        StartCoroutine(ItemPuzzleCollections.getInstance().getLatestData<ItemPuzzleCollections>(status =>
        {
            if (status)
                print("Latest ItemPuzzleCollections is exist");
        }));
        StartCoroutine(ParseXMLCollections.getInstance(XML_Type.BUILDING).getLatestData<ParseXMLCollections>(status =>
        {
            if (status)
                print("Latest ParseXMLCollections BUILDING is exist");
        }));
        StartCoroutine(ParseXMLCollections.getInstance(XML_Type.CREATURE).getLatestData<ParseXMLCollections>(status =>
        {
            if (status)
                print("Latest ParseXMLCollections CREATURE is exist");
        }));
        StartCoroutine(ParseXMLCollections.getInstance(XML_Type.DEFENDER).getLatestData<ParseXMLCollections>(status =>
        {
            if (status)
                print("Latest ParseXMLCollections DEFENDER is exist");
        }));
        StartCoroutine(DataBuyCollections.getInstance().getLatestData<DataBuyCollections>(status =>
        {
            if (status)
                print("Latest DataBuyCollections is exist");
        }));
        StartCoroutine(LevelDataCollections.getInstance().getLatestData<LevelDataCollections>(status =>
        {
            if (status)
                print("Latest LevelDataCollections is exist");
        }));


        // Runs right after the coroutines are started, not after they finish.
        DBAccess.CloseConnection();

		// Save writes the deletion to disk now instead of waiting for the application to quit.
		PlayerPrefs.DeleteKey("GameVersion");
		PlayerPrefs.Save();
    }
}
