/*
 * Toggles the garage's shop widgets, such as car select, price, buy and lock states, the part
 * price or installed state, and several dialogs, plus the money and message texts. Prices get a
 * fixed text prefix.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GarageGUIController : MonoBehaviour {
    public GameObject selectBtn;
    public GameObject selectLbl;
    public GameObject priceLbl;
    public GameObject buyBtn;
    public GameObject lockIcon;
    public GameObject dialogBuying;
    public GameObject dialogBuyingPart;
    public GameObject dialogNoMoney;
    public GameObject dialogFreeCoins;
    public GameObject dialogShowVideo;
    public GameObject dialogTimeRemain;
    public GameObject dialogNoConnection;
    public GameObject dialogNoVideo;
    public GameObject partPriceLbl;
    public GameObject partBuyBtn;
    public GameObject partInstalledLbl;

    public Text message;
    public Text moneyTxt;

    string prefacePrice = "price : ";

    /// <summary>
    /// A locked car shows price, buy button and lock icon and hides select; the selected label is
    /// always hidden here and only CarSelected shows it.
    /// </summary>
    public void CarLocked(bool locked) {
        selectBtn.SetActive(!locked);
        selectLbl.SetActive(false);
        priceLbl.SetActive(locked);
        buyBtn.SetActive(locked);
        lockIcon.SetActive(locked);
    }

    public void SetPrice(int price) {
        priceLbl.GetComponent<Text>().text = prefacePrice + price;
    }

    public void CarSelected(bool selected) {
        selectBtn.SetActive(!selected);
        selectLbl.SetActive(selected);
    }

    public void ShowDialogNoVideo() {
        dialogNoVideo.SetActive(true);
    }

    public void ShowDialogFreeCoins() {
        dialogFreeCoins.SetActive(true);
    }

    public void ShowMoney(string message) {
        moneyTxt.text = message;
    }

    /// <summary>
    /// Flashes the money text in clr for one second, then restores the color it had when the flash
    /// started.
    /// </summary>
    public void ShowMoney(string message, Color clr) {
        moneyTxt.text = message;
        StartCoroutine("ChangeColor", clr);
    }

    IEnumerator ChangeColor(Color clr) {
        Color originalColor = moneyTxt.color;
        moneyTxt.color = clr;
        yield return new WaitForSeconds(1);
        moneyTxt.color = originalColor;
    }

    public void DisabledAll() {
        selectBtn.SetActive(false);
        selectLbl.SetActive(false);
        priceLbl.SetActive(false);
        buyBtn.SetActive(false);
        lockIcon.SetActive(false);
    }

    /// <summary>
    /// ShowPartPrice and ShowInstalled switch the part panel between two exclusive views.
    /// </summary>
    public void ShowPartPrice(string price) {
        partPriceLbl.SetActive(true);
        partPriceLbl.GetComponent<Text>().text = prefacePrice + price;
        partBuyBtn.SetActive(true);
        partInstalledLbl.SetActive(false);
    }

    public void ShowInstalled() {
        partPriceLbl.SetActive(false);
        partBuyBtn.SetActive(false);
        partInstalledLbl.SetActive(true);
    }

    public void ShowMessage(string msg) {
        message.text = msg;
    }


}
