/*
 * Defines an infinite-mode mission record, holding a mission type, a value and a reward, and a
 * list of such records implementing IDatabase. Each record is encoded as five 4-byte values in
 * declaration order, with both enums written as ints, and the list prefixes the records with a
 * ushort count. GetSize, Encode and Decode must stay in step field by field so sizes and reads
 * line up.
 */
using System.Collections.Generic;

namespace db
{
    #region InfiniteMission
    public class DB_InfiniteMission
    {
        #region 1. 변수 선언
        private int		_index;
        private InfiniteMissionType	_infiniteMissionType;
        private int		_value;
        private ItemType	_rewardType;
        private int		_rewardCount;
        #endregion

        #region 2. 생성자 및 복사 생성자
        public DB_InfiniteMission() { }

        public DB_InfiniteMission(DB_InfiniteMission rho)
        {
            index = rho.index;
            infiniteMissionType = rho.infiniteMissionType;
            value = rho.value;
            rewardType = rho.rewardType;
            rewardCount = rho.rewardCount;
        }
        #endregion

        #region 3. 변수 접근자 및 설정자 재정의
        public int index
        {
            set { _index = value; }
            get { return _index; }
        }
        
		public InfiniteMissionType infiniteMissionType
        {
            set { _infiniteMissionType = value; }
            get { return _infiniteMissionType; }
        }
        
		public int value
        {
            set { _value = value; }
            get { return _value; }
        }
        
		public ItemType rewardType
        {
            set { _rewardType = value; }
            get { return _rewardType; }
        }
        
		public int rewardCount
        {
            set { _rewardCount = value; }
            get { return _rewardCount; }
        }

        #endregion

        #region 4. 함수 재정의
        /// <summary>
        /// Five 4-byte fields give 20 bytes per record, whatever the values.
        /// </summary>
        public uint GetSize()
        {
            uint unSize = 0;

            unSize += (uint)sizeof(int);
            unSize += (uint)sizeof(int);
            unSize += (uint)sizeof(int);
            unSize += (uint)sizeof(int);
            unSize += (uint)sizeof(int);
            return unSize;
        }

        public bool Encode(BinaryEncoder encoder)
        {
            if (!BinaryCodec.Encode(encoder, _index)) return false;
            // The mission type is written as an int; Decode reads it into field1 and casts it
            // back.
            if (!BinaryCodec.Encode(encoder, (int)_infiniteMissionType)) return false;
            if (!BinaryCodec.Encode(encoder, _value)) return false;
            if (!BinaryCodec.Encode(encoder, (int)_rewardType)) return false;
            if (!BinaryCodec.Encode(encoder, _rewardCount)) return false;

            return true;
        }

        /// <summary>
        /// A false result from any field stops the read at once, and the list's Decode then returns
        /// without adding this record.
        /// </summary>
        public bool Decode(BinaryDecoder decoder)
        {
		
			if (!BinaryCodec.Decode(decoder, out _index)) return false;
            int field1 = 0;
			if (!BinaryCodec.Decode(decoder, out field1)) return false; _infiniteMissionType = (InfiniteMissionType)field1;
			if (!BinaryCodec.Decode(decoder, out _value)) return false;
            int field3 = 0;
			if (!BinaryCodec.Decode(decoder, out field3)) return false; _rewardType = (ItemType)field3;
			if (!BinaryCodec.Decode(decoder, out _rewardCount)) return false;

            return true;
        }
        #endregion
    }
    #endregion
	
	#region InfiniteMission List
	public class DB_InfiniteMissionList : IDatabase
	{
		private List<DB_InfiniteMission> _items = new List<DB_InfiniteMission>();
		public List<DB_InfiniteMission> items
		{
			set { _items = value; } 
			get { return _items; }
		}
		
		public uint GetSize()
        {
            uint unSize = 0;

            // Count prefix plus 20 bytes per mission: 3 missions give 2 + 60 = 62 bytes.
            unSize += (uint)sizeof(ushort);
            for(int i = 0; i < items.Count; ++i)
            {
                DB_InfiniteMission item = items[i];
                unSize += item.GetSize();
            }

            return unSize;
        }

        public bool Encode(BinaryEncoder encoder)
        {

            // Truncated to ushort, so the written count equals the number of records that follow
            // only up to 65535 missions.
            ushort __count = (ushort)items.Count;
			if (!BinaryCodec.Encode(encoder, __count)) return false;
            for(int i = 0; i < items.Count; ++i)
            {
                DB_InfiniteMission item = items[i];
				if (!item.Encode(encoder)) return false;
            }

            return true;
        }

        public bool Decode(BinaryDecoder decoder)
        {
            ushort __count = 0;
            if (!BinaryCodec.Decode(decoder, out __count)) return false;
            // Capacity is raised to fit existing plus incoming missions in one step, since Decode
            // appends rather than replacing the list.
            items.Capacity = items.Count + __count;
            for(int i = 0; i < __count; ++i)
            {
                DB_InfiniteMission item = new DB_InfiniteMission();
                // On failure the method returns false, with earlier missions already appended and
                // this one dropped.
                if (!item.Decode(decoder)) return false;
                items.Add(item);
            }

            return true;
        }
    }
    #endregion
}
