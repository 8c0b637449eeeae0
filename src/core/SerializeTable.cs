namespace core {
    namespace serialization {
        /// <summary>
        /// The table a Serializable writes to and reads from; nothing in the game fills one yet.
        /// </summary>
        public class SerializeTable {
        }
    }
}
