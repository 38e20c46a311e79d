/*
 * Returns a repeated PushBDCMsg list in field 1, each element written as its own length-prefixed
 * entry and appended into the readonly list on decode.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"GetPushBDCMsgResp")]
  public class GetPushBDCMsgResp : IExtensible
  {
    private readonly List<PushBDCMsg> _bdcMsg = new List<PushBDCMsg>();
    [ProtoMember(1, DataFormat = DataFormat.Default)]
    public List<PushBDCMsg> bdcMsg
    {
      get { return _bdcMsg; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
