namespace ValviNia.UI.Windows.Shop
{
    /// <summary>
    /// In the order of the shop's pages; a page is opened by its name, as GameRoomPaid leaves the
    /// Lives page out.
    /// </summary>
    public enum ShopPageName
    {
        Boosters,
        Coins,
        Paws,
        Lives
    }
}
