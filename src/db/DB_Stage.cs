/*
 * Defines a stage record and a list of stages implementing IDatabase. Each record holds a prefab
 * name, a reward, a ball count, three float star values and a start line. Encode writes the nine
 * fields in declaration order through BinaryCodec, with the reward type as an int, and Decode
 * reads them back in that order. GetSize adds their sizes so the list's total can be computed
 * before writing, so all three methods must change together when a field is added or moved.
 */
using System.Collections.Generic;

namespace db
{
    #region Stage
    public class DB_Stage
    {
        #region 1. 변수 선언
        private int		_number;
        private string		_prefabName = string.Empty;
        private ItemType	_rewardType;
        private int		_rewardCount;
        private int		_ballCount;
        private float		_starCount_1;
        private float		_starCount_2;
        private float		_starCount_3;
        private int		_startLine;
        #endregion

        #region 2. 생성자 및 복사 생성자
        public DB_Stage() { }

        /// <summary>
        /// Copy constructor that copies all nine fields through the properties.
        /// </summary>
        public DB_Stage(DB_Stage rho)
        {
            number = rho.number;
            prefabName = rho.prefabName;
            rewardType = rho.rewardType;
            rewardCount = rho.rewardCount;
            ballCount = rho.ballCount;
            starCount_1 = rho.starCount_1;
            starCount_2 = rho.starCount_2;
            starCount_3 = rho.starCount_3;
            startLine = rho.startLine;
        }
        #endregion

        #region 3. 변수 접근자 및 설정자 재정의
        public int number
        {
            set { _number = value; }
            get { return _number; }
        }
        
		public string prefabName
        {
            set { _prefabName = value; }
            get { return _prefabName; }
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
        
		public int ballCount
        {
            set { _ballCount = value; }
            get { return _ballCount; }
        }
        
		public float starCount_1
        {
            set { _starCount_1 = value; }
            get { return _starCount_1; }
        }
        
		public float starCount_2
        {
            set { _starCount_2 = value; }
            get { return _starCount_2; }
        }
        
		public float starCount_3
        {
            set { _starCount_3 = value; }
            get { return _starCount_3; }
        }
        
		public int startLine
        {
            set { _startLine = value; }
            get { return _startLine; }
        }

        #endregion

        #region 4. 함수 재정의
        /// <summary>
        /// Eight fixed 4-byte fields give 32 bytes, plus the codec size of the prefab name, which
        /// sits second in the layout.
        /// </summary>
        public uint GetSize()
        {
            uint unSize = 0;

            unSize += (uint)sizeof(int);
            // Counted at its position in the stream, between the number and the reward type, to
            // mirror Encode.
            unSize += BinaryCodec.Size(_prefabName);
            unSize += (uint)sizeof(int);
            unSize += (uint)sizeof(int);
            unSize += (uint)sizeof(int);
            unSize += (uint)sizeof(float);
            unSize += (uint)sizeof(float);
            unSize += (uint)sizeof(float);
            unSize += (uint)sizeof(int);
            return unSize;
        }

        public bool Encode(BinaryEncoder encoder)
        {
            if (!BinaryCodec.Encode(encoder, _number)) return false;
            if (!BinaryCodec.Encode(encoder, _prefabName)) return false;
            // Reward type goes out as an int; Decode reads it into field2 and casts it to ItemType
            // without a range check.
            if (!BinaryCodec.Encode(encoder, (int)_rewardType)) return false;
            if (!BinaryCodec.Encode(encoder, _rewardCount)) return false;
            if (!BinaryCodec.Encode(encoder, _ballCount)) return false;
            // Star values are floats, each counted as sizeof(float), 4 bytes, in GetSize.
            if (!BinaryCodec.Encode(encoder, _starCount_1)) return false;
            if (!BinaryCodec.Encode(encoder, _starCount_2)) return false;
            if (!BinaryCodec.Encode(encoder, _starCount_3)) return false;
            if (!BinaryCodec.Encode(encoder, _startLine)) return false;

            return true;
        }

        public bool Decode(BinaryDecoder decoder)
        {
		
			// Same order as Encode; a failure at any field returns false immediately, and the
			// partly filled stage is not added by the list's Decode.
			if (!BinaryCodec.Decode(decoder, out _number)) return false;
			if (!BinaryCodec.Decode(decoder, out _prefabName)) return false;
            int field2 = 0;
			if (!BinaryCodec.Decode(decoder, out field2)) return false; _rewardType = (ItemType)field2;
			if (!BinaryCodec.Decode(decoder, out _rewardCount)) return false;
			if (!BinaryCodec.Decode(decoder, out _ballCount)) return false;
			if (!BinaryCodec.Decode(decoder, out _starCount_1)) return false;
			if (!BinaryCodec.Decode(decoder, out _starCount_2)) return false;
			if (!BinaryCodec.Decode(decoder, out _starCount_3)) return false;
			if (!BinaryCodec.Decode(decoder, out _startLine)) return false;

            return true;
        }
        #endregion
    }
    #endregion
	
	#region Stage List
	public class DB_StageList : IDatabase
	{
		private List<DB_Stage> _items = new List<DB_Stage>();
		public List<DB_Stage> items
		{
			set { _items = value; } 
			get { return _items; }
		}
		
		public uint GetSize()
        {
            uint unSize = 0;

            // Count prefix plus each stage's size: 2 stages whose names each take 10 bytes give 2
            // + 2 × 42 = 86.
            unSize += (uint)sizeof(ushort);
            for(int i = 0; i < items.Count; ++i)
            {
                DB_Stage item = items[i];
                unSize += item.GetSize();
            }

            return unSize;
        }

        public bool Encode(BinaryEncoder encoder)
        {

            // The count is cast to ushort; the stored count matches the list only up to 65535
            // stages.
            ushort __count = (ushort)items.Count;
			if (!BinaryCodec.Encode(encoder, __count)) return false;
            for(int i = 0; i < items.Count; ++i)
            {
                DB_Stage item = items[i];
				if (!item.Encode(encoder)) return false;
            }

            return true;
        }

        public bool Decode(BinaryDecoder decoder)
        {
            ushort __count = 0;
            if (!BinaryCodec.Decode(decoder, out __count)) return false;
            // Room is reserved for existing plus incoming stages because Decode appends to the
            // current list.
            items.Capacity = items.Count + __count;
            for(int i = 0; i < __count; ++i)
            {
                DB_Stage item = new DB_Stage();
                // Stops at the first stage that fails, leaving earlier stages in the list and
                // returning false.
                if (!item.Decode(decoder)) return false;
                items.Add(item);
            }

            return true;
        }
    }
    #endregion
}
