/*
 * Reply with one repeated field: each entry is a PaypointBuyCount record written as a nested
 * message under field 1.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// Purchase counts per pay point.
  /// </summary>
  [Serializable, ProtoContract(Name=@"GetPaypointBuyCountResp")]
  public class GetPaypointBuyCountResp : IExtensible
  {
    /// <summary>
    /// Readonly, so decoded entries are appended to this instance and the list is never null.
    /// </summary>
    private readonly List<PaypointBuyCount> _paypointBuyCount = new List<PaypointBuyCount>();
    [ProtoMember(1, DataFormat = DataFormat.Default)]
    public List<PaypointBuyCount> paypointBuyCount
    {
      get { return _paypointBuyCount; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
