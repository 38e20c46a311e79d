/*
 * Result of one pass run: five required scalars, the ids and counts as 32-bit varints and
 * completeTime as a 64-bit varint, plus a repeated list of PropCount messages. BatchPassFinishReq
 * repeats this message under its field 1.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// Reports one finished pass level: its id, the stars won (0 when failed), the score, the coins picked up,
  /// the completion time and the props spent during the run.
  /// </summary>
  [Serializable, ProtoContract(Name=@"PassFinishReq")]
  public class PassFinishReq : IExtensible
  {
    private int _passId;
    /// <summary>
    /// Fields 1 to 5 are all required, so each is written even when it holds 0; for example, a run
    /// with starCount 0 still sends field 2.
    /// </summary>
    [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public int passId
    {
      get { return _passId; }
      set { _passId = value; }
    }

    private int _starCount;
    [ProtoMember(2, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public int starCount
    {
      get { return _starCount; }
      set { _starCount = value; }
    }

    private int _score;
    [ProtoMember(3, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public int score
    {
      get { return _score; }
      set { _score = value; }
    }

    private int _coin;
    [ProtoMember(4, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public int coin
    {
      get { return _coin; }
      set { _coin = value; }
    }

    private long _completeTime;
    /// <summary>
    /// Declared long, unlike the other scalars, so it is written as a 64-bit varint.
    /// </summary>
    [ProtoMember(5, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public long completeTime
    {
      get { return _completeTime; }
      set { _completeTime = value; }
    }

    private readonly List<PropCount> _costPropCounts = new List<PropCount>();
    /// <summary>
    /// Optional and repeated: a run that spent no props writes no field 6 at all.
    /// </summary>
    [ProtoMember(6, DataFormat = DataFormat.Default)]
    public List<PropCount> costPropCounts
    {
      get { return _costPropCounts; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
