/*
 * Keeps one opened SQLite catalog provider per database id, loaded on first request and reused
 * until evicted. CacheOneGet maps the id to a .clp file under DataFolder, initialises the
 * provider, reads the root category and indexes every category it lists by ID. CacheRemove
 * terminates the provider and drops the entry. All access to the map goes through a lock on the
 * dictionary itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CatalogLoader;
using CatalogLoaderCommon;

namespace CatalogLoaderWebAPI
{
    public class Cache
    {
        /// <summary>
        /// Keyed by the database id exactly as the caller passes it, so ids that differ only in
        /// case get separate entries.
        /// </summary>
        private readonly Dictionary<string, CacheOne> _name2Cache = new Dictionary<string, CacheOne>();

        public void CacheRemove(string databaseId)
        {
            lock (_name2Cache)
            {
                if (_name2Cache.ContainsKey(databaseId))
                {
                    string error_string = "";
                    // The provider is terminated before the entry is dropped. Its error text is
                    // ignored and the removal goes ahead either way.
                    _name2Cache[databaseId].EmbProv.Terminate(out error_string);
                    _name2Cache.Remove(databaseId);
                }
            }
        }

        public CacheOne CacheOneGet(string databaseId)
        {
            // The whole load runs inside the lock. Two first requests for the same id therefore
            // open the file once, and loads of different databases wait on each other.
            lock (_name2Cache)
            {
                if (_name2Cache.ContainsKey(databaseId))
                {
                    return _name2Cache[databaseId];
                }
                else
                {
                    CacheOne cacheOne = new CacheOne();
                    string error_string = "";

                    Category rootCategory;
                    EmbProviderSql provSql = ProjectHelper.CreateNewEmbProviderSql(SQLTypes.SQLite);
                    provSql.ClpFile = GetFullPath(databaseId);
                    if (!provSql.Init(out error_string))
                    {
                        throw new Exception(error_string);
                    }
                    if (!provSql.GetRootCategory(false, out rootCategory, out error_string))
                    {
                        // The provider is already initialised here, so it is terminated before
                        // throwing. Nothing is stored, and the next call retries from scratch.
                        string terminate_error;
                        provSql.Terminate(out terminate_error);
                        throw new Exception(error_string);
                    }

                    cacheOne.EmbProv = provSql;
                    cacheOne.RootCategory = rootCategory;
                    foreach (Category category in rootCategory.GetCategoryList(true))
                    {
                        // Indexer assignment means a later category with an ID already seen
                        // replaces the earlier one.
                        cacheOne.Id2Category[category.ID] = category;
                    }

                    // Published only after every step has succeeded, so a cached entry always has
                    // its provider, root and index set.
                    _name2Cache[databaseId] = cacheOne;

                    return cacheOne;
                }
            }
        }

        private string GetFullPath(string source)
        {
            // On Windows, Path.GetInvalidFileNameChars includes the directory separators, so the
            // id must name a file directly inside DataFolder; for example, "shop" maps to
            // DataFolder\shop.clp. An empty id passes this check.
            if (source == null || source.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                throw new ArgumentException("Invalid database id");
            }
            return Path.Combine(Properties.Settings.Default.DataFolder, string.Format("{0}.clp",source)); 
        }
    }

    /// <summary>
    /// One loaded database: the provider that owns the open file, its category tree and an ID
    /// lookup into that tree. Cache fills all three before publishing it.
    /// </summary>
    public class CacheOne
    {
        public Category RootCategory { get => _rootCategory; set => _rootCategory = value; }
        public EmbProviderSql EmbProv { get => _embProv; set => _embProv = value; }
        public Dictionary<string, Category> Id2Category = new Dictionary<string, Category>();

        private Category _rootCategory;
        private EmbProviderSql _embProv;
    }
}
