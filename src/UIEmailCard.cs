/*
 * Fills one card slot of the mail reward area: it hides the count when it is zero, hides the piece
 * image and draws the card through CardCommon.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEmailCard : MonoBehaviour {
   public Text cardNum;
   public Image cardPiece;
   public CardCommon cardcommon;
	public  void ShowCard(int type, int num,int cardId)
   {
       if (num == 0)
       {
           cardNum.gameObject.SetActive(false);
       }
       else
       {
           cardNum.text = "X" + num.ToString();
       }
       cardPiece.gameObject.SetActive(false);
       cardcommon.Refresh(cardId, -1);
	}




}
