/*
 * Maps the player's RealLevel to a world number from 1 to 5, which HexCell uses to choose a tile
 * collection.
 */
namespace TimeManagerEngine
{
    public class WorldUtils
    {
        public static int ActualWorld
        {
            get
            {
                // 15 gives 2, -4 gives 3 and 0 gives 4, while 45 or -10 fall through to 5; the
                // ranges match Background.
                return Player.I.RealLevel > 0 && Player.I.RealLevel <= 10 || Player.I.RealLevel == (-9) || Player.I.RealLevel == (-8) ? 1 :
                    Player.I.RealLevel > 10 && Player.I.RealLevel <= 20 || Player.I.RealLevel == (-7) || Player.I.RealLevel == (-6) ? 2 :
                    Player.I.RealLevel > 20 && Player.I.RealLevel <= 30 || Player.I.RealLevel == (-5) || Player.I.RealLevel == (-4) || Player.I.RealLevel == (-3) ? 3 :
                    Player.I.RealLevel > 30 && Player.I.RealLevel <= 40 || Player.I.RealLevel == (-2) || Player.I.RealLevel == (-1) || Player.I.RealLevel == (0) ? 4 : 5;
            }
        }
    }
}
