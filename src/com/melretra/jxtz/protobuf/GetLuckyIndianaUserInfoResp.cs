/*
 * Returns four required varint values: int counts in fields 1 and 3, each followed by a long in
 * fields 2 and 4. All four are written on each serialize, zero included.
 */
using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"GetLuckyIndianaUserInfoResp")]
  public class GetLuckyIndianaUserInfoResp : IExtensible
  {
    private int _goldFreeNum;
    [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public int goldFreeNum
    {
      get { return _goldFreeNum; }
      set { _goldFreeNum = value; }
    }

    /// <summary>
    /// Stored as 64 bits, so values past the int range survive; the varint takes one byte for 0 and
    /// up to ten for large or negative values.
    /// </summary>
    private long _goldFreeTime;
    [ProtoMember(2, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public long goldFreeTime
    {
      get { return _goldFreeTime; }
      set { _goldFreeTime = value; }
    }

    private int _cardFreeNum;
    [ProtoMember(3, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public int cardFreeNum
    {
      get { return _cardFreeNum; }
      set { _cardFreeNum = value; }
    }

    private long _cardFreeTime;
    [ProtoMember(4, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public long cardFreeTime
    {
      get { return _cardFreeTime; }
      set { _cardFreeTime = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
