/*
 * Sends one required int in field 1, written even when zero, as a varint that grows to ten bytes
 * for negative values.
 */
using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"TakeCompanyMissionRewardsReq")]
  public class TakeCompanyMissionRewardsReq : IExtensible
  {
    private int _missionId;
    [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public int missionId
    {
      get { return _missionId; }
      set { _missionId = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
