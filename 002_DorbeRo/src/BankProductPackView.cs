/*
 * Pack product card that, after the base setup, replaces the placeholder title with its first
 * content item's quantity formatted as game money; an empty list keeps "Title".
 */
using Helper = TelreVex.Wonderland.Helper;

public class BankProductPackView : BankProductView
{
    public override void Init(BankProductItem bankProductItem, BankPopUp bankPopUp)
    {
        base.Init(bankProductItem, bankPopUp);

        if (bankProductItem.StuffList.Count > 0)
        {
            _titleText.text = Helper.GameMoneyToString(bankProductItem.StuffList[0].Quantity);
        }
    }

}
