/*
 * Defines an item record keyed by ItemType, with a cost, a text id and an icon name, and a list of
 * items implementing IDatabase. Records are written and read field by field through BinaryCodec,
 * with the ItemType key as an int. The two strings make the encoded size depend on their content.
 */
using System.Collections.Generic;

namespace db
{
    #region Item
    public class DB_Item
    {
        #region 1. 변수 선언
        private ItemType	_index;
        private int		_cost;
        /// <summary>
        /// Strings start empty rather than null, so a record encoded before being filled still
        /// hands strings to BinaryCodec.
        /// </summary>
        private string		_textID = string.Empty;
        private string		_iconName = string.Empty;
        #endregion

        #region 2. 생성자 및 복사 생성자
        public DB_Item() { }

        public DB_Item(DB_Item rho)
        {
            index = rho.index;
            cost = rho.cost;
            textID = rho.textID;
            iconName = rho.iconName;
        }
        #endregion

        #region 3. 변수 접근자 및 설정자 재정의
        public ItemType index
        {
            set { _index = value; }
            get { return _index; }
        }
        
		public int cost
        {
            set { _cost = value; }
            get { return _cost; }
        }
        
		public string textID
        {
            set { _textID = value; }
            get { return _textID; }
        }
        
		public string iconName
        {
            set { _iconName = value; }
            get { return _iconName; }
        }

        #endregion

        #region 4. 함수 재정의
        /// <summary>
        /// Two fixed 4-byte fields plus whatever BinaryCodec.Size reports for each string, so items
        /// with longer names take more space.
        /// </summary>
        public uint GetSize()
        {
            uint unSize = 0;

            unSize += (uint)sizeof(int);
            unSize += (uint)sizeof(int);
            unSize += BinaryCodec.Size(_textID);
            unSize += BinaryCodec.Size(_iconName);
            return unSize;
        }

        public bool Encode(BinaryEncoder encoder)
        {
            // The index is the ItemType key itself, written as its int value and cast back in
            // Decode.
            if (!BinaryCodec.Encode(encoder, (int)_index)) return false;
            if (!BinaryCodec.Encode(encoder, _cost)) return false;
            if (!BinaryCodec.Encode(encoder, _textID)) return false;
            if (!BinaryCodec.Encode(encoder, _iconName)) return false;

            return true;
        }

        public bool Decode(BinaryDecoder decoder)
        {
		
			int field0 = 0;
			if (!BinaryCodec.Decode(decoder, out field0)) return false; _index = (ItemType)field0;
			if (!BinaryCodec.Decode(decoder, out _cost)) return false;
            // Strings are read with the same codec calls that wrote them, in the same order; a
            // mismatch here would shift every later field.
            if (!BinaryCodec.Decode(decoder, out _textID)) return false;
            if (!BinaryCodec.Decode(decoder, out _iconName)) return false;

            return true;
        }
        #endregion
    }
    #endregion
	
	#region Item List
	public class DB_ItemList : IDatabase
	{
		private List<DB_Item> _items = new List<DB_Item>();
		public List<DB_Item> items
		{
			set { _items = value; } 
			get { return _items; }
		}
		
		public uint GetSize()
        {
            uint unSize = 0;

            // A 2-byte count prefix; each item then adds its own variable size.
            unSize += (uint)sizeof(ushort);
            for(int i = 0; i < items.Count; ++i)
            {
                DB_Item item = items[i];
                unSize += item.GetSize();
            }

            return unSize;
        }

        public bool Encode(BinaryEncoder encoder)
        {

            // Truncated to ushort, so the count matches the records that follow only for lists of
            // up to 65535 items.
            ushort __count = (ushort)items.Count;
			if (!BinaryCodec.Encode(encoder, __count)) return false;
            for(int i = 0; i < items.Count; ++i)
            {
                DB_Item item = items[i];
				if (!item.Encode(encoder)) return false;
            }

            return true;
        }

        public bool Decode(BinaryDecoder decoder)
        {
            ushort __count = 0;
            if (!BinaryCodec.Decode(decoder, out __count)) return false;
            // Appends to the current list; on a failed item, items already decoded remain.
            items.Capacity = items.Count + __count;
            for(int i = 0; i < __count; ++i)
            {
                DB_Item item = new DB_Item();
                if (!item.Decode(decoder)) return false;
                items.Add(item);
            }

            return true;
        }
    }
    #endregion
}
