/*
 * Item view type that adds nothing to BaseItemView's behavior.
 */
using Match2.Views;

public class ChocolateItemView : BaseItemView
{
}
