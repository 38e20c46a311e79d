using System;
using UnityEngine;
using UnityEngine.UI;
using com.melretra.jxtz.protobuf;

/// <summary>
/// Naming box for the company or for the player (the CEO). The player types a name or asks the
/// server for a random one, and confirms; once the server takes the name the box closes and
/// onDone runs.
/// </summary>
public class ViewNameBox : View
{
    public enum nameType
    {
        ceo = Consts.NAME_TYPE_CEO,
        company = Consts.NAME_TYPE_COMPANY,
    }

    private nameType curType;
    private Action onDone;

    private Text txt_title;
    private InputField input_name;

    public override void Init()
    {
        txt_title = content.Find("title/value").GetComponent<Text>();
        input_name = content.Find("input_name").GetComponent<InputField>();
        content.Find("btn_random").GetComponent<Button>().onClick.AddListener(onClickBtnRandom);
        content.Find("btn_confirm").GetComponent<Button>().onClick.AddListener(onClickBtnConfirm);
    }

    /// <summary>
    /// Opens the box to name the player.
    /// </summary>
    public static void Open()
    {
        ViewNameBox vw = ViewManage.Show("ViewNameBox", View.ViewType.Undefined) as ViewNameBox;
        vw.setNameType(nameType.ceo, null);
    }

    public void setNameType(nameType type, Action onDone)
    {
        curType = type;
        this.onDone = onDone;
        txt_title.text = type == nameType.company ? "经纪公司起名" : "CEO起名";
        input_name.text = string.Empty;
    }

    void onClickBtnRandom()
    {
        GetRandomNameReq req = new GetRandomNameReq() { type = (int)curType };
        NetHelper.Request<GetRandomNameReq, GetRandomNameResp>(UriConsts.GET_PLAYER_RANDOM_NAME, req, resp => { input_name.text = resp.name; }, true);
    }

    void onClickBtnConfirm()
    {
        string name = input_name.text.Trim();
        if (name == string.Empty)
        {
            ViewMsg.Open("请输入名字");
            return;
        }
        if (curType == nameType.company)
        {
            DataCompany.ChangeCompanyName(name, Done);
        }
        else
        {
            DataCompany.ChangeCEOName(name, Done);
        }
    }

    // The box closes before onDone runs, so a view that onDone opens is not closed with it.
    void Done()
    {
        Back();
        if (onDone != null)
        {
            onDone();
        }
    }
}
