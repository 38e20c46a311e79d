/*
 * Request carrying only the id of the mission whose rewards are claimed, under field 1.
 */
using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// Claims the rewards of one finished mission.
  /// </summary>
  [Serializable, ProtoContract(Name=@"TakeMissionRewardsReq")]
  public class TakeMissionRewardsReq : IExtensible
  {
    private int _missionId;
    /// <summary>
    /// A required 32-bit varint, so a missionId of 0 is still written.
    /// </summary>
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
