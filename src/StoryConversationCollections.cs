/*
 * Loads story conversation lines from XML into an array of Stories, writes them to the game
 * database and reads one level's lines back. Save inserts every line and then records the XML
 * version, while ClearData empties the Conversations table. getStory rebuilds a Stories object
 * from the rows that match a level. One lazily created instance is shared through getInstance.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;


[XmlRoot("StoryConversationCollections")]
public class StoryConversationCollections : NaitoDataCollections
{

    private static StoryConversationCollections instance;

    [XmlArray("list")]
    [XmlArrayItem("Stories")]
    public Stories[] list;

    private StoryConversationCollections()
    {

    }

    private StoryConversationCollections(XML_Type typeXML)
    {
        typeVersion = typeXML;
    }

    /// <summary>
    /// Creates the shared instance on the first call, tagged with the STORY XML type; later calls
    /// return that same object.
    /// </summary>
    public static StoryConversationCollections getInstance()
    {
        if (instance == null)
        {
            instance = new StoryConversationCollections(XML_Type.STORY);
        }
        return instance;
    }

    /// <summary>
    /// Serialized as the root element's version attribute and stored in the inherited
    /// currentVersion.
    /// </summary>
    [XmlAttribute("version")]
    public int version
    {
        get { return currentVersion; }
        set { currentVersion = value; }
    }

    protected override void Save()
    {

        foreach (Stories story in list)
        {

            // The index restarts at 1 for each story, so a story with three lines stores idx 1, 2
            // and 3 under its level.
            int count = 1;
            foreach (SpeakConversation speak in story.conversations)
            {
                DBAccess.ConnectionGame.ExecuteNonQuery("insert into Conversations (idx, level, say, emotion, who) values ({0}, {1}, {2}, {3}, {4})",
                    count++, story.level, speak.say, ZenvirixTools.GetName(speak.emotionType), ZenvirixTools.GetName(speak.speakType));
            }
        }
        // The version is recorded only after all of the rows have been inserted.
        DBAccess.UpdateVersion(XML_Type.STORY, "StoryConversationCollections", version);
    }

    protected override void ClearData()
    {
        DBAccess.TruncateTable(DBAccess.ConnectionGame,
            new string[] { "Conversations" }, new string[] { "Conversations" });
    }

    public Stories getStory(int level)
    {
        DataTable stat = DBAccess.ConnectionGame.ExecuteQuery("SELECT idx, level, say, emotion, who FROM Conversations where level = {0}", level);
        Stories story = new Stories();
        // When no rows match the level, the new Stories is returned without level or conversations
        // being set.
        if( stat.Rows.Count > 0 )
        {
            story.level = (int)stat[0]["level"];
            List<SpeakConversation> list = new List<SpeakConversation>();
            foreach(DataRow row in stat.Rows)
            {
                SpeakConversation item = convertReaderToObject(row);
                item.index = (int)row["idx"];
                item.emotionType = ZenvirixTools.ConvertStringToSpeakEmotionType( (string)row["emotion"] );
                item.say = (string)row["say"];
                item.speakType = ZenvirixTools.ConvertStringToSpeakIconType( (string)row["who"] );
                list.Add(item);
            }
            // Ordering comes from SpeakConversation's own comparison, not from the order the rows
            // were read.
            list.Sort();
            story.conversations = list.ToArray();
        }
        return story;
    }


    private SpeakConversation convertReaderToObject(DataRow row)
    {
        return new SpeakConversation
        {
            index = (int)row["idx"],
            emotionType = ZenvirixTools.ConvertStringToSpeakEmotionType( (string)row["emotion"] ),
            say = (string)row["say"],
            speakType = ZenvirixTools.ConvertStringToSpeakIconType( (string)row["who"] )
        };
    }

}
