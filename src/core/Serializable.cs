/*
 * Implementers both write their state to and restore it from a SerializeTable.
 */
using System;

namespace core {
    namespace serialization {
        public interface Serializable {
            void Serialize(SerializeTable table);
            void Deserialize(SerializeTable table);
        }
    }
}
