/*
 * Reply made of two repeated int fields, takedDaily as field 1 and takedDayCount as field 2, each
 * number written as a plain varint.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// The days whose daily reward and the day counts whose chest were already taken.
  /// </summary>
  [Serializable, ProtoContract(Name=@"GetSignStatusResp")]
  public class GetSignStatusResp : IExtensible
  {
    private readonly List<int> _takedDaily = new List<int>();
    /// <summary>
    /// Not marked packed, so each number goes out with its own tag; an empty list writes nothing
    /// and decodes back as an empty list.
    /// </summary>
    [ProtoMember(1, DataFormat = DataFormat.TwosComplement)]
    public List<int> takedDaily
    {
      get { return _takedDaily; }
    }

    private readonly List<int> _takedDayCount = new List<int>();
    [ProtoMember(2, DataFormat = DataFormat.TwosComplement)]
    public List<int> takedDayCount
    {
      get { return _takedDayCount; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
