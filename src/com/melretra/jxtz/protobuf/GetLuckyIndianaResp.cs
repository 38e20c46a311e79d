/*
 * Returns a repeated PropCount list in field 1; the list is created with the object, so decoding
 * adds to it and a message without entries leaves it empty.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"GetLuckyIndianaResp")]
  public class GetLuckyIndianaResp : IExtensible
  {
    private readonly List<PropCount> _propCounts = new List<PropCount>();
    [ProtoMember(1, DataFormat = DataFormat.Default)]
    public List<PropCount> propCounts
    {
      get { return _propCounts; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
