/*
 * Carries a required string in field 1, a required bool in field 2 and a repeated PropCount list
 * in field 3. Both scalars are written on each serialize, false included, while an empty list adds
 * no bytes.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"OrderResultBdc")]
  public class OrderResultBdc : IExtensible
  {
    private string _notifyId;
    [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.Default)]
    public string notifyId
    {
      get { return _notifyId; }
      set { _notifyId = value; }
    }

    private bool _success;
    [ProtoMember(2, IsRequired = true, DataFormat = DataFormat.Default)]
    public bool success
    {
      get { return _success; }
      set { _success = value; }
    }

    /// <summary>
    /// Getter-only and pre-built, so decoding appends into it rather than replacing it.
    /// </summary>
    private readonly List<PropCount> _goods = new List<PropCount>();
    [ProtoMember(3, DataFormat = DataFormat.Default)]
    public List<PropCount> goods
    {
      get { return _goods; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
