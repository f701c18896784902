/*
 * Drives one buy or level-up button from either a skill bar or an item-buy bar record. Each
 * setInfo call copies the unlock level, price and currency type, and hides the disabled overlay.
 * It then picks a state and records it in status, and the state methods toggle the money, lock and
 * word children and set the tip or price text. A setInfo call must come before any state method,
 * because it is what looks up img_enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnBuyType : MonoBehaviour
{
    [SerializeField]
    private GameObject btn_LvUp;
    [SerializeField]
    private GameObject btn_wordLvUp;
    [SerializeField]
    private GameObject btn_wordUnLock;
    [SerializeField]
    private GameObject comp_Money;
    [SerializeField]
    private GameObject comp_Lock;

    [SerializeField]
    private Text txt_Tips;
    [SerializeField]
    private Text txt_Money;
    [SerializeField]
    private Gold_Spar gold_spar;

    private int openLV;
    private long needMoney;
    private int moneyType; //1为金币，2为灵石
    private int _status;
    /// <summary>
    /// 0 means locked by role level, 1 means open but not yet bought, and 2 means bought or owned.
    /// </summary>
    public int status
    {
        get
        {
            return _status;
        }
    }
    private Transform img_enabled;
    private Vo_SkillBar vo;
    private Vo_ItemBuyBar voB;

    private void Awake()
    {
    }

    public void setInfoForSkill(Vo_SkillBar _vo)
    {
        vo = _vo;
        if (vo == null) return;
        openLV = vo.openLV;
        needMoney = vo.moneyLvUp;
        moneyType = vo.moneyType;
        img_enabled = btn_LvUp.transform.FindChild("img_enabled");
        img_enabled.gameObject.SetActive(false);

        gold_spar.setType(moneyType);

        // A skill opens once the role level reaches openLV, and it counts as owned when the skill
        // module returns a buy record for its id.
        if (openLV <= DataPort.pet.GetRoleLv())
        {
            if (DataPort.skill.GetUserSkillBuySkillID(vo.id) != null)
            {
                setOpen();
                _status = 2;
            }
            else
            {
                setOpenLock();
                _status = 1;
            }
        }
        else
        {
            _status = 0;
            setLock();
        }
    }
    public void setInfoForItemBuy(Vo_ItemBuyBar _vo)
    {
        voB = _vo;
        if (voB == null) return;
        openLV = voB.openLV;
        needMoney = voB.moneyLvUp;
        moneyType = voB.moneyType;
        img_enabled = btn_LvUp.transform.FindChild("img_enabled");
        img_enabled.gameObject.SetActive(false);

        gold_spar.setType(moneyType);

        if (voB.isBuy)
        {
            _status = 2;
            setIsBuy();
        }
        else
        {
            _status = 1;
            setBuyItem();
        }
    }
    ///<summary> 锁 </summary>
    private void setLock()
    {
        comp_Money.SetActive(false);
        comp_Lock.SetActive(true);
        img_enabled.gameObject.SetActive(true);

        btn_wordLvUp.gameObject.SetActive(false);
        btn_wordUnLock.gameObject.SetActive(false);

        // The tip receives openLV as its argument, so the text can name the level required.
        txt_Tips.text = Language.Get("BtnBuyType.1",openLV.ToString());
    }
    ///<summary> 已购买 </summary>
    private void setIsBuy()
    {
        img_enabled.gameObject.SetActive(true);
        btn_wordLvUp.gameObject.SetActive(false);
        btn_wordUnLock.gameObject.SetActive(false);

        comp_Money.SetActive(false);
        comp_Lock.SetActive(true);

        txt_Tips.text = Language.Get("BtnBuyType.2");
    }
    ///<summary> 无限定 </summary>
    private void setOpen()
    {
        btn_LvUp.SetActive(true);
        comp_Money.SetActive(true);
        comp_Lock.SetActive(false);
        btn_wordLvUp.gameObject.SetActive(true);
        btn_wordUnLock.gameObject.SetActive(false);
        gold_spar.setType(moneyType);
        // A skill at or above its maximum level shows a price of 0 with the button greyed out, and
        // the currency check below is skipped.
        if (vo != null && vo.lv >= vo.maxLv)
        {
            img_enabled.gameObject.SetActive(true);
            txt_Money.text = "0";
            return;
        }
        // Item prices are shown as the raw number, while skill prices go through Func.NumAddUint.
        if (voB != null)
            txt_Money.text = needMoney + string.Empty;
        else
            txt_Money.text = Func.NumAddUint(needMoney);
        // The overlay greys the button when the price exceeds the player's gold (type 1) or spar
        // (type 2); any other type leaves the overlay as it was.
        switch (moneyType)
        {
            case 1:
                if (needMoney > DataPort.user.data.gold)
                {
                    img_enabled.gameObject.SetActive(true);
                }
                break;
            case 2:
                if (needMoney > DataPort.user.data.spar)
                {
                    img_enabled.gameObject.SetActive(true);
                }
                break;
        }
    }
    private void setBuyItem()
    {
        setOpen();
        // setOpen has already turned btn_wordLvUp on, so for item purchases this keeps the
        // level-up word visible.
        btn_wordLvUp.gameObject.SetActive(true);
    }
    ///<summary> 等级限定，未购买技能 </summary>
    private void setOpenLock()
    {
        setOpen();
        // Starts from the open layout, then swaps the level-up word for the unlock word and hides
        // the price.
        btn_wordLvUp.gameObject.SetActive(false);
        btn_wordUnLock.gameObject.SetActive(true);
        comp_Money.gameObject.SetActive(false);
    }
    private void OnClickFunc()
    {
        print(5467568);
    }
}
