/*
 * Caches Resources loads by path hash, so each path is loaded once, and records for each scene the
 * path hashes it asked for, keeping that record in PlayerPrefs. Load fills the cache at once,
 * while LoadAsync parks a ResourceRequest that Update moves into the cache when it is done.
 * ChangeSceneClearResources saves the record and drops cached entries the next scene did not use
 * on its last visit. Initialize must run before any other member, since it creates the cache and
 * async dictionaries and loads or creates the scene record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PelbeLor.Library;

namespace PelbeLor.Library
{
    public class ResourceManager : TMonoSingleton<ResourceManager>
    {
        /// <summary>
        /// Keyed by string.GetHashCode of the resource path; a value may be null when Resources
        /// found nothing at that path.
        /// </summary>
        private Dictionary<Int32, object> m_cachePool;
        private Dictionary<Int32, ResourceRequest> m_asyncPool;
        /// <summary>
        /// Maps a scene id, cast from the scene enum, to the path hashes requested through Load
        /// while that scene was current.
        /// </summary>
        private Dictionary<Int32, List<Int32>> m_resourceHashDataDict;

        private const string m_kResourceHashStringKey = "ResourceHashCodes";

        private void Update()
        {
            List<Int32> removeKeyList = null;
            // Finished keys are gathered and removed after the loop, because removing from a
            // dictionary while enumerating it throws.
            Dictionary<Int32, ResourceRequest>.Enumerator it = m_asyncPool.GetEnumerator();
            while(it.MoveNext())
            {
                if(it.Current.Value.isDone)
                {
                    // A finished async request moves into the cache under its path hash (unless
                    // Load cached the path meanwhile), and only then leaves the async pool.
                    if (!m_cachePool.ContainsKey(it.Current.Key))
                        addPool(it.Current.Key, it.Current.Value.asset);
                    if (removeKeyList == null)
                        removeKeyList = new List<int>();
                    removeKeyList.Add(it.Current.Key);
                }
            }
            if( removeKeyList != null )
            {
                foreach(Int32 key in removeKeyList )
                    m_asyncPool.Remove(key);
            }
        }

        public override void Initialize()
        {
            m_cachePool = new Dictionary<int, object>();
            m_asyncPool = new Dictionary<int, ResourceRequest>();
            loadResourceHashCodes();
        }

        private void saveResourceHashCodes()
        {
            // The whole scene record is binary-serialized, stored as a Base64 string under one
            // key, and flushed to disk at once.
            PlayerPrefs.SetString(m_kResourceHashStringKey, Utility.BytesToBase64String(BinaryUtil<Dictionary<Int32, List<Int32>>>.Serialize(m_resourceHashDataDict)));
            PlayerPrefs.Save();
        }

        private void loadResourceHashCodes()
        {
            // On the first run there is no key, so an empty record is created and saved straight
            // away.
            if ( PlayerPrefs.HasKey(m_kResourceHashStringKey) == true )
                m_resourceHashDataDict = BinaryUtil<Dictionary<Int32, List<Int32>>>.Deserialize(Utility.Base64StringToBytes(PlayerPrefs.GetString(m_kResourceHashStringKey)));
            else
            {
                m_resourceHashDataDict = new Dictionary<Int32, List<Int32>>();
                saveResourceHashCodes();
            }
        }

		/// <summary>
		/// Frees assets no longer referenced and forces a garbage collection, which can stall a
		/// frame.
		/// </summary>
		public override void Destroy()
		{
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}

        public bool IsLoaded(string path)
        {
            // A request still waiting in the async pool reports false until Update has moved it
            // into the cache.
            return m_cachePool.ContainsKey(path.GetHashCode());
        }

        public T Load<T>(string path) where T : UnityEngine.Object
        {
            Int32 hashCode = path.GetHashCode();
            // The hash is recorded for the current scene even on a cache hit, so the record lists
            // every path the scene asks for.
            addSecneResourceHashCode(hashCode);
            if (!m_cachePool.ContainsKey(hashCode))
                load<T>(path);
            // A load that returned null stays cached as null, so later calls return null without
            // loading again.
            return (T)m_cachePool[hashCode];
        }

        private void addSecneResourceHashCode(Int32 hashCode)
        {
            List<Int32> hashCodeList;
            m_resourceHashDataDict.TryGetValue((Int32)TMonoSingleton<SceneManager>.Instance.CurrentScene, out hashCodeList);
            if( hashCodeList == null)
            {
                hashCodeList = new List<int>();
                m_resourceHashDataDict.Add((Int32)TMonoSingleton<SceneManager>.Instance.CurrentScene, hashCodeList);
            }
            if( hashCodeList.Contains(hashCode) == false)
                hashCodeList.Add(hashCode);
        }

        public void ChangeSceneClearResources(SceneType nextScene)
        {
            saveResourceHashCodes();
            List<Int32> hashCodeList;
            m_resourceHashDataDict.TryGetValue((Int32)nextScene, out hashCodeList);
            // With no record for the next scene, as on its first visit, nothing is dropped.
            // Example: the cache holds hashes A, B and C and the next scene's list is {B}, so A
            // and C are removed.
            if( hashCodeList != null )
            {
                List<Int32> removeKeyList = new List<int>();

                foreach( Int32 hashCode in m_cachePool.Keys)
                {
                    if( hashCodeList.Contains(hashCode) == false )
                        removeKeyList.Add( hashCode );
                }

                foreach(Int32 removeKey in removeKeyList)
                    m_cachePool.Remove(removeKey);
            }
        }

        private void load<T>(string path) where T : UnityEngine.Object
        {
            addPool(path.GetHashCode(), Resources.Load<T>(path));
        }

        private void addPool(Int32 hashCode, System.Object obj)
        {
            m_cachePool.Add(hashCode, obj);
        }

        public ResourceRequest LoadAsync(string path)
        {
            Int32 hashCode = path.GetHashCode();
            if (m_cachePool.ContainsKey(hashCode))
                return null;

            if (m_asyncPool.ContainsKey(hashCode))
                return m_asyncPool[hashCode];

            return loadAsync(path);
        }

        private ResourceRequest loadAsync(string path)
        {
            ResourceRequest request = Resources.LoadAsync(path);
            m_asyncPool.Add(path.GetHashCode(), request);
           
            return request;
        }
    }
}
