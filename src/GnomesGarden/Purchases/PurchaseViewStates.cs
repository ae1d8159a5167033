/*
 * Five view states for purchases; Active is 0, the default.
 */
namespace GnomesGarden.Purchases {
    public enum PurchaseViewStates { Active, ActiveHover, InactiveHover, Inactive, Disabled }

}
