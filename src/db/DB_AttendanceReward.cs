/*
 * Defines an attendance reward record of three int-sized fields and a list of them that implements
 * IDatabase, written to and read from a binary stream through BinaryCodec. The list writes a
 * ushort count followed by each record in field order, and Decode reads them back in the same
 * order. GetSize adds up the same fields, so the encoded length is known before writing.
 */
using System.Collections.Generic;

namespace db
{
    #region AttendanceReward
    public class DB_AttendanceReward
    {
        #region 1. 변수 선언
        private int		_number;
        private ItemType	_rewardType;
        private int		_rewardCount;
        #endregion

        #region 2. 생성자 및 복사 생성자
        public DB_AttendanceReward() { }

        public DB_AttendanceReward(DB_AttendanceReward rho)
        {
            number = rho.number;
            rewardType = rho.rewardType;
            rewardCount = rho.rewardCount;
        }
        #endregion

        #region 3. 변수 접근자 및 설정자 재정의
        public int number
        {
            set { _number = value; }
            get { return _number; }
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
        /// Three 4-byte ints, with the reward type stored as its int value, so each record counts
        /// 12 bytes.
        /// </summary>
        public uint GetSize()
        {
            uint unSize = 0;

            unSize += (uint)sizeof(int);
            unSize += (uint)sizeof(int);
            unSize += (uint)sizeof(int);
            return unSize;
        }

        public bool Encode(BinaryEncoder encoder)
        {
            if (!BinaryCodec.Encode(encoder, _number)) return false;
            if (!BinaryCodec.Encode(encoder, (int)_rewardType)) return false;
            if (!BinaryCodec.Encode(encoder, _rewardCount)) return false;

            return true;
        }

        public bool Decode(BinaryDecoder decoder)
        {
		
			// Fields must be read in the order Encode wrote them; on a failed read the method
			// returns false, and fields already read keep their new values.
			if (!BinaryCodec.Decode(decoder, out _number)) return false;
            int field1 = 0;
			// The reward type travels as an int and is cast back without checking it against the
			// ItemType members.
			if (!BinaryCodec.Decode(decoder, out field1)) return false; _rewardType = (ItemType)field1;
			if (!BinaryCodec.Decode(decoder, out _rewardCount)) return false;

            return true;
        }
        #endregion
    }
    #endregion
	
	#region AttendanceReward List
	public class DB_AttendanceRewardList : IDatabase
	{
		private List<DB_AttendanceReward> _items = new List<DB_AttendanceReward>();
		public List<DB_AttendanceReward> items
		{
			set { _items = value; } 
			get { return _items; }
		}
		
		public uint GetSize()
        {
            uint unSize = 0;

            // Two bytes for the count plus 12 per record: 5 rewards give 62.
            unSize += (uint)sizeof(ushort);
            for(int i = 0; i < items.Count; ++i)
            {
                DB_AttendanceReward item = items[i];
                unSize += item.GetSize();
            }

            return unSize;
        }

        public bool Encode(BinaryEncoder encoder)
        {

            // The count is cast to ushort, so it matches the list only while the list holds at
            // most 65535 records.
            ushort __count = (ushort)items.Count;
			if (!BinaryCodec.Encode(encoder, __count)) return false;
            for(int i = 0; i < items.Count; ++i)
            {
                DB_AttendanceReward item = items[i];
				if (!item.Encode(encoder)) return false;
            }

            return true;
        }

        public bool Decode(BinaryDecoder decoder)
        {
            ushort __count = 0;
            if (!BinaryCodec.Decode(decoder, out __count)) return false;
            // Decoded records are appended to whatever the list already holds; if a record fails,
            // those added before it stay in the list.
            items.Capacity = items.Count + __count;
            for(int i = 0; i < __count; ++i)
            {
                DB_AttendanceReward item = new DB_AttendanceReward();
                if (!item.Decode(decoder)) return false;
                items.Add(item);
            }

            return true;
        }
    }
    #endregion
}
