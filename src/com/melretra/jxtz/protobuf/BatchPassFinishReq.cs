/*
 * Bundles any number of pass results into one message: field 1 repeats PassFinishReq and field 2
 * repeats InfinityPassFinishReq. Each entry is written as its own nested, length-delimited record,
 * and an empty list writes nothing for its field.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// Results queued while offline, sent in one request.
  /// </summary>
  [Serializable, ProtoContract(Name=@"BatchPassFinishReq")]
  public class BatchPassFinishReq : IExtensible
  {
    /// <summary>
    /// Get-only, so decoding appends to this list; callers Add entries rather than assign a list.
    /// </summary>
    private readonly List<PassFinishReq> _passFinishList = new List<PassFinishReq>();
    [ProtoMember(1, DataFormat = DataFormat.Default)]
    public List<PassFinishReq> passFinishList
    {
      get { return _passFinishList; }
    }

    private readonly List<InfinityPassFinishReq> _InfinityPassFinishReq = new List<InfinityPassFinishReq>();
    [ProtoMember(2, DataFormat = DataFormat.Default)]
    public List<InfinityPassFinishReq> InfinityPassFinishReq
    {
      get { return _InfinityPassFinishReq; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
