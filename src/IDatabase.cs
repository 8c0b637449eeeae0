using System;

/// <summary>
/// 데이터베이스 인터페이스
/// 모종의 기능을 구현해야 한다면 일단 인터페이스 정의부터 하자.
/// </summary>
public interface IDatabase
{
    /// <summary>
    /// Size is unsigned, so it can never be negative.
    /// </summary>
    UInt32 GetSize();

    /// <summary>
    /// Encode and Decode report success as a bool instead of throwing.
    /// </summary>
    bool Encode(BinaryEncoder encoder);
    bool Decode(BinaryDecoder decoder);
}
