using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// The player's props; a prop that is not listed counts as zero.
  /// </summary>
  [Serializable, ProtoContract(Name=@"GetMyAllPropsResp")]
  public class GetMyAllPropsResp : IExtensible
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
