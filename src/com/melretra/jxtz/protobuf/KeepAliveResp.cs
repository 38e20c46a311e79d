/*
 * Reply with two required fields: sysTime as a 64-bit varint under field 1 and the flag haveBdc
 * under field 2.
 */
using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// Reply to a keep-alive: the server time (ms) and whether pushed messages wait.
  /// </summary>
  [Serializable, ProtoContract(Name=@"KeepAliveResp")]
  public class KeepAliveResp : IExtensible
  {
    private long _sysTime;
    /// <summary>
    /// Declared long, so values beyond the int range fit; IsRequired writes it even when 0.
    /// </summary>
    [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public long sysTime
    {
      get { return _sysTime; }
      set { _sysTime = value; }
    }

    private bool _haveBdc;
    /// <summary>
    /// Required, so false is written too rather than left out.
    /// </summary>
    [ProtoMember(2, IsRequired = true, DataFormat = DataFormat.Default)]
    public bool haveBdc
    {
      get { return _haveBdc; }
      set { _haveBdc = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
