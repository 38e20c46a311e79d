/*
 * Fetches pending server push messages, decodes each one into a protobuf object chosen by its
 * numeric type, and hands it to the handlers registered for that object's class. Handlers live in
 * a static table of multicast delegates keyed by Type. They stay registered until RemoveNotify is
 * called, and a message whose class has no handler is dropped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.melretra.jxtz.protobuf;

public class MsgBoxMgr
{
	/// <summary>
	/// 推送箱类型
	/// </summary>
	private static Dictionary<System.Type,Action<object>> msgNotify = new Dictionary<System.Type, Action<object>>();
	/// <summary>
	/// Only the two BDC types from Consts are decoded; any other bdcType is logged and skipped.
	/// </summary>
	private static Dictionary<int ,Type>  msgMapping = new Dictionary<int, Type>()
	{
		{Consts.BDC_MSG_TYPE_CHARGE_RESULT,typeof(OrderResultBdc)},
		{Consts.BDC_MSG_TYPE_PROP_EXPIRE,typeof(UserPropExpiredBDC)}
	};
	/// <summary>
	/// 获取推送箱消息
	/// </summary>
	public static void GetBoxMsg()
	{
	    GetPushBDCMsgReq req = new GetPushBDCMsgReq();
	    NetHelper.Request<GetPushBDCMsgReq,GetPushBDCMsgResp>(UriConsts.GET_USER_BDC_MSG,req,GetBoxMsgResp);
	}
	private static void GetBoxMsgResp(GetPushBDCMsgResp resp)
	{
		for(int i = 0, len = resp.bdcMsg.Count; i < len; i++ )
		{
			int msgid = resp.bdcMsg[i].bdcType;
			if (!msgMapping.ContainsKey(msgid))
			{
				Debug.Log("MsgId " + msgid + " not exits!");
				continue;
			}
			byte[] msgBuffer = resp.bdcMsg[i].msgByte;
			Type type = msgMapping[msgid];
			object msg = Serialize.deserialize(msgBuffer, type);
			Dispatch(type, msg);
		}
	}
	public static void RegisterNotify(Type type , Action<object> notify)
	{
		if (msgNotify.ContainsKey(type))
		{
			// Adding a handler that is already in the invocation list does nothing, so each
			// handler runs once per message however often it registers.
			if (Array.IndexOf(msgNotify[type].GetInvocationList(), notify) < 0)
			{
				msgNotify[type] += notify;
			}
		}
		else
		{
			msgNotify.Add(type, notify);
		}
	}
	public static void RemoveNotify(Type type , Action<object> notify)
	{
		if (!msgNotify.ContainsKey(type) || msgNotify[type] == null || Array.IndexOf(msgNotify[type].GetInvocationList(), notify) < 0)
			return;
	
		msgNotify[type] -= notify;
		
		// Removing the last handler leaves null, so the key is dropped and a later RegisterNotify
		// takes the Add path again.
		if (msgNotify[type] == null)
		{
			msgNotify.Remove(type);
		}
	}
	private static void Dispatch(Type type , object msg)
	{
		if (msgNotify.ContainsKey(type) && msgNotify[type] != null)
		{
			msgNotify[type](msg);
		}
	}
}
