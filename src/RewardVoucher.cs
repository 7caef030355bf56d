/*
 * Wraps a list of RewardData read from a Rewards element under a root named data.
 */
using System.Xml.Serialization;

[XmlRootAttribute("data")]
public class RewardVoucher
{
    [XmlArrayAttribute("Rewards")]
    [XmlArrayItemAttribute("RewardData")]
    public RewardData[] Rewards;
    #region Constructor

    public RewardVoucher()
    {

    }
    #endregion
}
