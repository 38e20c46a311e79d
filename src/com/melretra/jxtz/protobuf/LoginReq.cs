/*
 * Request with the account id as field 1 and the password string as field 2, both marked required.
 */
using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// Login request: the saved account id and password.
  /// </summary>
  [Serializable, ProtoContract(Name=@"LoginReq")]
  public class LoginReq : IExtensible
  {
    private int _userId;
    /// <summary>
    /// TwosComplement encodes the id as a plain varint; a negative id would take ten bytes.
    /// </summary>
    [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public int userId
    {
      get { return _userId; }
      set { _userId = value; }
    }

    private string _pwd;
    /// <summary>
    /// No initializer, so pwd starts as null until set.
    /// </summary>
    [ProtoMember(2, IsRequired = true, DataFormat = DataFormat.Default)]
    public string pwd
    {
      get { return _pwd; }
      set { _pwd = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
