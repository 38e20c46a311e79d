/*
 * Returns a required int in field 1 and three required bools in fields 2 to 4; protobuf-net writes
 * each one on every serialize, false and zero included.
 */
using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"GetMyActivityStartGameRankResp")]
  public class GetMyActivityStartGameRankResp : IExtensible
  {
    private int _ranking;
    [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public int ranking
    {
      get { return _ranking; }
      set { _ranking = value; }
    }

    /// <summary>
    /// A bool is a varint 0 or 1 after a one-byte tag, so these three flags add six bytes to every
    /// message.
    /// </summary>
    private bool _isTakeRewards;
    [ProtoMember(2, IsRequired = true, DataFormat = DataFormat.Default)]
    public bool isTakeRewards
    {
      get { return _isTakeRewards; }
      set { _isTakeRewards = value; }
    }

    private bool _isCanTakeBaseRewards;
    [ProtoMember(3, IsRequired = true, DataFormat = DataFormat.Default)]
    public bool isCanTakeBaseRewards
    {
      get { return _isCanTakeBaseRewards; }
      set { _isCanTakeBaseRewards = value; }
    }

    private bool _isTakeBaseRewards;
    [ProtoMember(4, IsRequired = true, DataFormat = DataFormat.Default)]
    public bool isTakeBaseRewards
    {
      get { return _isTakeBaseRewards; }
      set { _isTakeBaseRewards = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
