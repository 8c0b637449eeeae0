/*
 * Defines a named integer setting and a list of settings implementing IDatabase. Each setting is
 * encoded through BinaryCodec as the name string followed by a 4-byte value, and the list writes a
 * ushort count before the entries.
 */
using System.Collections.Generic;

namespace db
{
    #region Settings
    public class DB_Settings
    {
        #region 1. 변수 선언
        /// <summary>
        /// Starts as an empty string, so GetSize and Encode see a string even before a name is set.
        /// </summary>
        private string		_settingName = string.Empty;
        private int		_settingValue;
        #endregion

        #region 2. 생성자 및 복사 생성자
        public DB_Settings() { }

        public DB_Settings(DB_Settings rho)
        {
            settingName = rho.settingName;
            settingValue = rho.settingValue;
        }
        #endregion

        #region 3. 변수 접근자 및 설정자 재정의
        public string settingName
        {
            set { _settingName = value; }
            get { return _settingName; }
        }
        
		public int settingValue
        {
            set { _settingValue = value; }
            get { return _settingValue; }
        }

        #endregion

        #region 4. 함수 재정의
        /// <summary>
        /// Variable part first: the name's codec size, then 4 bytes for the value, in the same
        /// order Encode writes them.
        /// </summary>
        public uint GetSize()
        {
            uint unSize = 0;

            unSize += BinaryCodec.Size(_settingName);
            unSize += (uint)sizeof(int);
            return unSize;
        }

        public bool Encode(BinaryEncoder encoder)
        {
            if (!BinaryCodec.Encode(encoder, _settingName)) return false;
            if (!BinaryCodec.Encode(encoder, _settingValue)) return false;

            return true;
        }

        public bool Decode(BinaryDecoder decoder)
        {
		
			// Name then value, matching Encode; a false return can leave the name updated and the
			// value not.
			if (!BinaryCodec.Decode(decoder, out _settingName)) return false;
			if (!BinaryCodec.Decode(decoder, out _settingValue)) return false;

            return true;
        }
        #endregion
    }
    #endregion
	
	#region Settings List
	public class DB_SettingsList : IDatabase
	{
		private List<DB_Settings> _items = new List<DB_Settings>();
		public List<DB_Settings> items
		{
			set { _items = value; } 
			get { return _items; }
		}
		
		public uint GetSize()
        {
            uint unSize = 0;

            // Two bytes for the count plus each entry's own size, which varies with the name
            // length.
            unSize += (uint)sizeof(ushort);
            for(int i = 0; i < items.Count; ++i)
            {
                DB_Settings item = items[i];
                unSize += item.GetSize();
            }

            return unSize;
        }

        public bool Encode(BinaryEncoder encoder)
        {

            // The ushort cast limits a consistent count to 65535 entries.
            ushort __count = (ushort)items.Count;
			if (!BinaryCodec.Encode(encoder, __count)) return false;
            for(int i = 0; i < items.Count; ++i)
            {
                DB_Settings item = items[i];
				if (!item.Encode(encoder)) return false;
            }

            return true;
        }

        public bool Decode(BinaryDecoder decoder)
        {
            ushort __count = 0;
            if (!BinaryCodec.Decode(decoder, out __count)) return false;
            // Appends to existing entries rather than replacing them, so decoding twice into one
            // list keeps both sets.
            items.Capacity = items.Count + __count;
            for(int i = 0; i < __count; ++i)
            {
                DB_Settings item = new DB_Settings();
                if (!item.Decode(decoder)) return false;
                items.Add(item);
            }

            return true;
        }
    }
    #endregion
}
