/*
 * An immutable record of one daily reward: a key shown as the day label, the reward type, the
 * amount, and an item id used for ITEM rewards.
 */
using UnityEngine;

public class DailyObject {
	private string key;
	private General_Type attributeReward;
	private string idItem ;
	private int valueReward;

	public DailyObject (string pKey, General_Type attributeReward, int valueReward, string pidItem=""){
		key = pKey;
		this.attributeReward = attributeReward;
		this.valueReward = valueReward;
		idItem = pidItem;
	}
	
	public string Key{
		get{
			return key;
		}
	}

	public string IdItem{
		get{
			return idItem;
		}
	}
	
	public General_Type AttributeReward{
		get{
			return attributeReward;
		}
	}
	
	public int ValueReward{
		get{
			return valueReward;
		}
	}
	public override string ToString ()
	{
		return string.Format ("[DailyObject: key={0}, attributeReward={1}, idItem={2}, valueReward={3}]", key, attributeReward, idItem, valueReward);
	}
}
