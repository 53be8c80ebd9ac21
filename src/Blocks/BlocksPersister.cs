/*
 * Loads and saves the high score in a file under the platform's persistent data path, using the
 * serializer it is given.
 */
using System.IO;
using UnityEngine;
using Norvelix.Serialization;

namespace Dravatia.Blocks
{
    public class BlocksPersister : MonoBehaviour, IPersister<GameData>
    {
        GameData m_data;

        /// <summary>
        /// Changes only the in-memory data; Save writes it out.
        /// </summary>
        public int HighScore
        {
            get { return m_data.high; }
            set { m_data.high = value; }
        }

        /// <summary>
        /// When nothing loads, a fresh GameData is created and written at once, so the file exists
        /// afterward.
        /// </summary>
        public void Init (IDataSerializer serializer)
        {
            m_data = serializer.Load<GameData> (GetPath());
            if (null == m_data) {
                // create newly
                Debug.Log("data doesnt exist, create new");
                Reset (serializer);
            }
        }

        public void Reset (IDataSerializer serializer)
        {
        	m_data = new GameData ();
            Save (serializer);
        }

        public void Save (IDataSerializer serializer)
        {
            serializer.Save<GameData> (m_data, GetPath ());
        }

        public static string GetPath()
        {
            return Path.Combine (Application.persistentDataPath, Constants.SavedFileName);
        }

        public void StartPersister (GamePersisters persisters)
        {
        }
    }
}
