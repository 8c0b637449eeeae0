/*
 * Defines a localized text entry, an id plus one string for each of seven languages, and a list of
 * entries, held in general, implementing IDatabase. The id uses BinaryCodec's plain string calls,
 * while every language string uses the UnicodeString calls. GetSize, Encode and Decode each apply
 * the same pairing in the same order, so both the size estimate and the read follow the written
 * layout.
 */
using System.Collections.Generic;

namespace db
{
    #region UIText
    public class DB_UIText
    {
        #region 1. 변수 선언
        /// <summary>
        /// All strings start empty, so an entry missing a language still encodes a string for it.
        /// </summary>
        private string		_id = string.Empty;
        private string		_en = string.Empty;
        private string		_kr = string.Empty;
        private string		_de = string.Empty;
        private string		_fr = string.Empty;
        private string		_cn_simplified = string.Empty;
        private string		_cn_traditional = string.Empty;
        private string		_jp = string.Empty;
        #endregion

        #region 2. 생성자 및 복사 생성자
        public DB_UIText() { }

        public DB_UIText(DB_UIText rho)
        {
            id = rho.id;
            en = rho.en;
            kr = rho.kr;
            de = rho.de;
            fr = rho.fr;
            cn_simplified = rho.cn_simplified;
            cn_traditional = rho.cn_traditional;
            jp = rho.jp;
        }
        #endregion

        #region 3. 변수 접근자 및 설정자 재정의
        public string id
        {
            set { _id = value; }
            get { return _id; }
        }
        
		public string en
        {
            set { _en = value; }
            get { return _en; }
        }
        
		public string kr
        {
            set { _kr = value; }
            get { return _kr; }
        }
        
		public string de
        {
            set { _de = value; }
            get { return _de; }
        }
        
		public string fr
        {
            set { _fr = value; }
            get { return _fr; }
        }
        
		public string cn_simplified
        {
            set { _cn_simplified = value; }
            get { return _cn_simplified; }
        }
        
		public string cn_traditional
        {
            set { _cn_traditional = value; }
            get { return _cn_traditional; }
        }
        
		public string jp
        {
            set { _jp = value; }
            get { return _jp; }
        }

        #endregion

        #region 4. 함수 재정의
        /// <summary>
        /// No fixed-size fields: the total is the id's plain-string size plus the Unicode size of
        /// each of the seven texts.
        /// </summary>
        public uint GetSize()
        {
            uint unSize = 0;

            unSize += BinaryCodec.Size(_id);
            // Language texts are sized with SizeUnicodeString to match EncodeUnicodeString below;
            // using Size here would misstate the entry's length.
            unSize += BinaryCodec.SizeUnicodeString(_en);
            unSize += BinaryCodec.SizeUnicodeString(_kr);
            unSize += BinaryCodec.SizeUnicodeString(_de);
            unSize += BinaryCodec.SizeUnicodeString(_fr);
            unSize += BinaryCodec.SizeUnicodeString(_cn_simplified);
            unSize += BinaryCodec.SizeUnicodeString(_cn_traditional);
            unSize += BinaryCodec.SizeUnicodeString(_jp);
            return unSize;
        }

        public bool Encode(BinaryEncoder encoder)
        {
            // The id uses the plain string encoding and must be decoded with the plain call. The
            // seven texts follow in the fixed order en, kr, de, fr, cn_simplified, cn_traditional,
            // jp.
            if (!BinaryCodec.Encode(encoder, _id)) return false;
            if (!BinaryCodec.EncodeUnicodeString(encoder, _en)) return false;
            if (!BinaryCodec.EncodeUnicodeString(encoder, _kr)) return false;
            if (!BinaryCodec.EncodeUnicodeString(encoder, _de)) return false;
            if (!BinaryCodec.EncodeUnicodeString(encoder, _fr)) return false;
            if (!BinaryCodec.EncodeUnicodeString(encoder, _cn_simplified)) return false;
            if (!BinaryCodec.EncodeUnicodeString(encoder, _cn_traditional)) return false;
            if (!BinaryCodec.EncodeUnicodeString(encoder, _jp)) return false;

            return true;
        }

        public bool Decode(BinaryDecoder decoder)
        {
		
			// Each call must mirror its Encode counterpart in both kind and position; a false
			// return leaves earlier fields of this entry already overwritten.
			if (!BinaryCodec.Decode(decoder, out _id)) return false;
			if (!BinaryCodec.DecodeUnicodeString(decoder, out _en)) return false;
			if (!BinaryCodec.DecodeUnicodeString(decoder, out _kr)) return false;
			if (!BinaryCodec.DecodeUnicodeString(decoder, out _de)) return false;
			if (!BinaryCodec.DecodeUnicodeString(decoder, out _fr)) return false;
			if (!BinaryCodec.DecodeUnicodeString(decoder, out _cn_simplified)) return false;
			if (!BinaryCodec.DecodeUnicodeString(decoder, out _cn_traditional)) return false;
			if (!BinaryCodec.DecodeUnicodeString(decoder, out _jp)) return false;

            return true;
        }
        #endregion
    }
    #endregion
	
	#region UIText List
	public class DB_UITextList : IDatabase
	{
		/// <summary>
		/// The entries live in a list named general rather than items; GetSize, Encode and Decode
		/// all work on it.
		/// </summary>
		private List<DB_UIText> _general = new List<DB_UIText>();
		public List<DB_UIText> general
		{
			set { _general = value; } 
			get { return _general; }
		}
		
		public uint GetSize()
        {
            uint unSize = 0;

            // Two bytes for the count plus each entry's variable size.
            unSize += (uint)sizeof(ushort);
            for(int i = 0; i < general.Count; ++i)
            {
                DB_UIText item = general[i];
                unSize += item.GetSize();
            }

            return unSize;
        }

        public bool Encode(BinaryEncoder encoder)
        {

            // The ushort cast keeps the count consistent only up to 65535 entries.
            ushort __count = (ushort)general.Count;
			if (!BinaryCodec.Encode(encoder, __count)) return false;
            for(int i = 0; i < general.Count; ++i)
            {
                DB_UIText item = general[i];
				if (!item.Encode(encoder)) return false;
            }

            return true;
        }

        public bool Decode(BinaryDecoder decoder)
        {
            ushort __count = 0;
            if (!BinaryCodec.Decode(decoder, out __count)) return false;
            // Decode appends to general rather than replacing it, reserving room for existing plus
            // incoming entries.
            general.Capacity = general.Count + __count;
            for(int i = 0; i < __count; ++i)
            {
                DB_UIText item = new DB_UIText();
                // On the first entry that fails, returns false; entries decoded before it remain
                // in general.
                if (!item.Decode(decoder)) return false;
                general.Add(item);
            }

            return true;
        }
    }
    #endregion
}
