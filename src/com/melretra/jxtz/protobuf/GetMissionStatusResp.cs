using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// The missions of the type asked for, each with the player's progress.
  /// </summary>
  [Serializable, ProtoContract(Name=@"GetMissionStatusResp")]
  public class GetMissionStatusResp : IExtensible
  {
    private readonly List<MissionStatus> _missionStatus = new List<MissionStatus>();
    [ProtoMember(1, DataFormat = DataFormat.Default)]
    public List<MissionStatus> missionStatus
    {
      get { return _missionStatus; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
