/*
 * Builds one persister for each stored business object, each bound to a file under the given
 * folder and to a map between that file's DataSet and the object. The older LimitsData file is
 * converted to LimitsData02 before any persister is created. Open reads the file through the map,
 * or returns the map's default when the file does not exist. Save converts the object through the
 * map and writes the resulting DataSet to the file.
 */
using System;
using System.IO;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Server
{
    /// <summary>
    /// Each business object in its own encrypted file under the storage folder, through its map.
    /// A missing file reads as the map's default. Limits in the old LimitsData format are
    /// converted on construction.
    /// </summary>
    public class DataAccess : IDataAccess
    {
        public DataAccess(string baseStorageDirectory)
        {
            if (baseStorageDirectory == null)
            {
                throw new ArgumentNullException("baseStorageDirectory");
            }
            // The conversion runs first, so the Limits persister below is created only after
            // FromVersion01 has converted LimitsData.dat into LimitsData02.dat.
            DataConverter<LimitsData, LimitsData02>.Convert(baseStorageDirectory, "LimitsData.dat", "LimitsData02.dat", LimitsDataConverters.FromVersion01);

            Limits = new MappedPersister<LimitsData02, LimitsCollection>(baseStorageDirectory, "LimitsData02.dat", new LimitsMap());
            History = new MappedPersister<HistoryData, History>(baseStorageDirectory, "HistoryData.dat", new HistoryMap());
            ProductKey = new MappedPersister<ProductKeyData, ProductKey>(baseStorageDirectory, "ProductKeyData.dat", new ProductKeyMap());
            ParentOptionsCollection = new MappedPersister<ParentOptionsData02, ParentOptionsCollection>(baseStorageDirectory, "ParentOptionsData02.dat", new ParentOptionsMap());
            ChildOptionsCollection = new MappedPersister<ChildOptionsData, ChildOptionsCollection>(baseStorageDirectory, "ChildOptionsData.dat", new ChildOptionsMap());
            GlobalOptions = new MappedPersister<GlobalOptionsData, GlobalOptions>(baseStorageDirectory, "GlobalOptionsData.dat", new GlobalOptionsMap());
        }

        public IPersister<LimitsCollection> Limits { get; private set; }

        public IPersister<History> History { get; private set; }

        public IPersister<ProductKey> ProductKey { get; private set; }

        public IPersister<ParentOptionsCollection> ParentOptionsCollection { get; private set; }

        public IPersister<ChildOptionsCollection> ChildOptionsCollection { get; private set; }

        public IPersister<GlobalOptions> GlobalOptions { get; private set; }

        /// <summary>
        /// Generic adapter between a DataSet file of type TData and the business object TBizObject;
        /// one instance serves one file, and the map does all conversion in both directions.
        /// </summary>
        class MappedPersister<TData, TBizObject> : IPersister<TBizObject>
            where TData : System.Data.DataSet, new()
        {
            readonly DataPersister<TData> persister;
            readonly IMap<TData, TBizObject> map;

            public MappedPersister(string root, string fileName, IMap<TData, TBizObject> map)
            {
                this.persister = new DataPersister<TData>(Path.Combine(root, fileName));
                this.map = map;
            }

            public TBizObject Open()
            {
                // A missing file gives map.Default() without touching the disk; an existing file
                // is read and then converted to the business object.
                return persister.FileExists() ? map.ConvertToBizObject(persister.Open()) : map.Default();
            }

            public void Save(TBizObject data)
            {
                persister.Save(map.ConvertToData(data));
            }
        }
    }
}
