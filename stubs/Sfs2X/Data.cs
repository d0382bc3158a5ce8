// Stand-in for the SmartFox client library's data containers (Sfs2X.Entities.Data), written
// from the callers in src/ and the game server stand-in. Holds typed values only: INT, LONG,
// FLOAT, BOOL, TEXT, UTF_STRING, SFS_OBJECT, SFS_ARRAY (and NULL for a null string
// or container). Arrays take objects only (AddSFSObject). Left out: the other value types
// (bytes, shorts, arrays of scalars, classes), element getters by index, JSON and dump conversions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
    /// <summary>The value types the wire carries; the byte values are this stand-in's own.</summary>
    internal enum SFSDataType : byte
    {
        NULL = 0,
        BOOL = 1,
        INT = 2,
        LONG = 3,
        FLOAT = 4,
        UTF_STRING = 6,
        TEXT = 7,
        SFS_ARRAY = 8,
        SFS_OBJECT = 9
    }

    /// <summary>A value with the type it was stored under.</summary>
    internal struct SFSDataWrapper
    {
        public SFSDataType Type;
        public object Data;

        public SFSDataWrapper(SFSDataType type, object data)
        {
            Type = data == null ? SFSDataType.NULL : type;
            Data = data;
        }

        // A value stored under another type throws, as an unboxing cast would; a null reads as the default.
        internal T As<T>(SFSDataType type)
        {
            if (Type == SFSDataType.NULL)
            {
                return default(T);
            }
            if (Type != type)
            {
                throw new InvalidCastException("Value of type " + Type + " read as " + type);
            }
            return (T)Data;
        }

        internal string AsString()
        {
            if (Type == SFSDataType.NULL)
            {
                return null;
            }
            if (Type != SFSDataType.TEXT && Type != SFSDataType.UTF_STRING)
            {
                throw new InvalidCastException("Value of type " + Type + " read as a string");
            }
            return (string)Data;
        }
    }

    public interface ISFSObject : IEnumerable<KeyValuePair<string, object>>
    {
        bool ContainsKey(string key);
        string[] GetKeys();

        void PutBool(string key, bool val);
        void PutInt(string key, int val);
        void PutLong(string key, long val);
        void PutFloat(string key, float val);
        void PutUtfString(string key, string val);
        void PutText(string key, string val);
        void PutSFSArray(string key, ISFSArray val);
        void PutSFSObject(string key, ISFSObject val);

        bool GetBool(string key);
        int GetInt(string key);
        long GetLong(string key);
        float GetFloat(string key);
        string GetText(string key);
        ISFSArray GetSFSArray(string key);
        ISFSObject GetSFSObject(string key);
    }

    public interface ISFSArray : IEnumerable
    {
        int Count { get; }
        void AddSFSObject(ISFSObject val);
    }

    /// <summary>String keys to typed values, in the order they were first put.</summary>
    public class SFSObject : ISFSObject
    {
        private readonly Dictionary<string, SFSDataWrapper> values = new Dictionary<string, SFSDataWrapper>();
        private readonly List<string> keys = new List<string>();

        public int Size()
        {
            return keys.Count;
        }

        public bool ContainsKey(string key)
        {
            return values.ContainsKey(key);
        }

        public string[] GetKeys()
        {
            return keys.ToArray();
        }

        /// <summary>The stored value with its type; NULL when the key is missing.</summary>
        internal SFSDataWrapper GetData(string key)
        {
            SFSDataWrapper w;
            return values.TryGetValue(key, out w) ? w : new SFSDataWrapper(SFSDataType.NULL, null);
        }

        internal void Put(string key, SFSDataWrapper val)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            if (!values.ContainsKey(key))
            {
                keys.Add(key);
            }
            values[key] = val;
        }

        public void PutBool(string key, bool val)
        {
            Put(key, new SFSDataWrapper(SFSDataType.BOOL, val));
        }

        public void PutInt(string key, int val)
        {
            Put(key, new SFSDataWrapper(SFSDataType.INT, val));
        }

        public void PutLong(string key, long val)
        {
            Put(key, new SFSDataWrapper(SFSDataType.LONG, val));
        }

        public void PutFloat(string key, float val)
        {
            Put(key, new SFSDataWrapper(SFSDataType.FLOAT, val));
        }

        public void PutUtfString(string key, string val)
        {
            Put(key, new SFSDataWrapper(SFSDataType.UTF_STRING, val));
        }

        public void PutText(string key, string val)
        {
            Put(key, new SFSDataWrapper(SFSDataType.TEXT, val));
        }

        public void PutSFSArray(string key, ISFSArray val)
        {
            Put(key, new SFSDataWrapper(SFSDataType.SFS_ARRAY, val));
        }

        public void PutSFSObject(string key, ISFSObject val)
        {
            Put(key, new SFSDataWrapper(SFSDataType.SFS_OBJECT, val));
        }

        public bool GetBool(string key)
        {
            return GetData(key).As<bool>(SFSDataType.BOOL);
        }

        public int GetInt(string key)
        {
            return GetData(key).As<int>(SFSDataType.INT);
        }

        public long GetLong(string key)
        {
            return GetData(key).As<long>(SFSDataType.LONG);
        }

        public float GetFloat(string key)
        {
            return GetData(key).As<float>(SFSDataType.FLOAT);
        }

        public string GetText(string key)
        {
            return GetData(key).AsString();
        }

        public ISFSArray GetSFSArray(string key)
        {
            return GetData(key).As<ISFSArray>(SFSDataType.SFS_ARRAY);
        }

        public ISFSObject GetSFSObject(string key)
        {
            return GetData(key).As<ISFSObject>(SFSDataType.SFS_OBJECT);
        }

        /// <summary>Each key with its plain value, in key order.</summary>
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            foreach (string key in keys)
            {
                yield return new KeyValuePair<string, object>(key, values[key].Data);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>An ordered list of typed values; enumerates the plain values.</summary>
    public class SFSArray : ISFSArray
    {
        private readonly List<SFSDataWrapper> items = new List<SFSDataWrapper>();

        public int Count
        {
            get { return items.Count; }
        }

        public int Size()
        {
            return items.Count;
        }

        internal SFSDataWrapper GetWrappedElementAt(int index)
        {
            return items[index];
        }

        internal void Add(SFSDataWrapper val)
        {
            items.Add(val);
        }

        public void AddSFSObject(ISFSObject val)
        {
            Add(new SFSDataWrapper(SFSDataType.SFS_OBJECT, val));
        }

        public IEnumerator GetEnumerator()
        {
            foreach (SFSDataWrapper w in items)
            {
                yield return w.Data;
            }
        }
    }
}
