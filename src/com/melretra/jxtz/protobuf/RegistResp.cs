/*
 * Reply to registration laid out exactly like LoginResp: a nested AccountInfo as field 1 and a
 * 64-bit time as field 2, both required.
 */
using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// Reply to a registration: the new account and the server time (ms).
  /// </summary>
  [Serializable, ProtoContract(Name=@"RegistResp")]
  public class RegistResp : IExtensible
  {
    private AccountInfo _AccountInfo;
    /// <summary>
    /// A nested message with no initializer, so it is null until set or decoded.
    /// </summary>
    [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.Default)]
    public AccountInfo AccountInfo
    {
      get { return _AccountInfo; }
      set { _AccountInfo = value; }
    }

    private long _systemTime;
    /// <summary>
    /// A signed 64-bit varint, written even when 0.
    /// </summary>
    [ProtoMember(2, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public long systemTime
    {
      get { return _systemTime; }
      set { _systemTime = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
