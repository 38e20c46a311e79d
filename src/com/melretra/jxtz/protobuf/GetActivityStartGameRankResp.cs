/*
 * Returns a repeated list of RankItem messages in field 1; protobuf-net adds decoded entries to
 * the pre-built readonly list, so an empty reply yields an empty list.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"GetActivityStartGameRankResp")]
  public class GetActivityStartGameRankResp : IExtensible
  {
    private readonly List<RankItem> _rankItems = new List<RankItem>();
    [ProtoMember(1, DataFormat = DataFormat.Default)]
    public List<RankItem> rankItems
    {
      get { return _rankItems; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
