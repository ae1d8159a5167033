/*
 * The kind of a shop purchase, as stored in a purchase record. Every purchase the shop views offer
 * is paid for with the player's in-game coins.
 */
namespace GnomesGarden.Purchases {
    public enum PurchaseType { Coins }
}
