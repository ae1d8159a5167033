/*
 * Chooses the backdrop sprite and one particle pack once, in Start, from the player's RealLevel.
 * Levels fall into five worlds by the same ranges as WorldUtils.ActualWorld, so the two mappings
 * must change together. Each world sets its "bg_world_N" sprite from backAtlas and switches on its
 * matching pack only if that pack is assigned.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class Background : MonoBehaviour
    {
        public tk2dSpriteCollectionData backAtlas;
        public tk2dBaseSprite backSprite;

        public GameObject m_ParticlesPack01;
        public GameObject m_ParticlesPack02;
        public GameObject m_ParticlesPack03;
        public GameObject m_ParticlesPack04;

        private void Start()
        {
            // && binds tighter than ||, so RealLevel 7, -9 or -8 take this branch, while 0 falls
            // through to the world 4 branch.
            if (Player.I.RealLevel > 0 && Player.I.RealLevel <= 10 || Player.I.RealLevel == (-9) || Player.I.RealLevel == (-8))
            {
                backSprite.SetSprite(backAtlas, "bg_world_1");
                if (m_ParticlesPack01 != null)
                {
                    m_ParticlesPack01.SetActive(true);
                }
            }
            else if (Player.I.RealLevel > 10 && Player.I.RealLevel <= 20 || Player.I.RealLevel == (-7) || Player.I.RealLevel == (-6))
            {
                backSprite.SetSprite(backAtlas, "bg_world_2");
                if (m_ParticlesPack02 != null)
                {
                    m_ParticlesPack02.SetActive(true);
                }
            }
            else if (Player.I.RealLevel > 20 && Player.I.RealLevel <= 30 || Player.I.RealLevel == (-5) || Player.I.RealLevel == (-4) || Player.I.RealLevel == (-3))
            {
                backSprite.SetSprite(backAtlas, "bg_world_3");
                if (m_ParticlesPack03 != null)
                {
                    m_ParticlesPack03.SetActive(true);
                }
            }
            else if (Player.I.RealLevel > 30 && Player.I.RealLevel <= 40 || Player.I.RealLevel == (-2) || Player.I.RealLevel == (-1) || Player.I.RealLevel == (0))
            {
                backSprite.SetSprite(backAtlas, "bg_world_4");
                if (m_ParticlesPack04 != null)
                {
                    m_ParticlesPack04.SetActive(true);
                }
            }
            else
            {
                // Levels above 40 or below -9 land here; this branch shows bg_world_5 and switches
                // on the first particle pack.
                backSprite.SetSprite(backAtlas, "bg_world_5");
                if (m_ParticlesPack01 != null)
                {
                    m_ParticlesPack01.SetActive(true);
                }
            }
        }
    }
}
