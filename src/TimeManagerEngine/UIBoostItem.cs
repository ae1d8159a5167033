/*
 * Draws one boost button from the state of its boost in BoostsManager: greyed out when
 * unavailable, a filling sprite with a moving line during cooldown, and a draining bar while the
 * boost works. Update recomputes the visuals every frame. It plays a ready effect when cooldown
 * ends, and it disables itself for good once the boost is unavailable. A click asks BoostsManager
 * to use the boost.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class UIBoostItem : MonoBehaviour
    {
        public BoostsManager.BoostType boostType;

		public tk2dFilledSprite sprites_foreground;
        public tk2dBaseSprite sprite_background;
        public tk2dBaseSprite sprite_active;
        public tk2dUIProgressBar workTimeProgressBar;

        public tk2dBaseSprite sprite_coolDownLine;
        public GameObject coolDownLine;

        public float fill_minVal = 0.092f;
        public float fill_maxVal = 0.94f;

        public Vector3 coolDownLine_minPos = new Vector3(0.0f, -69.6f, -0.7f);
        public Vector3 coolDownLine_maxPos = new Vector3(0.0f, 19.0f, -0.7f);

        Vector3 effectSpawnLocalPos = new Vector3(0.0f, 30f, -5f);

        public float diameter;
        public BoostsManager.Boost boost
        {
            get
            {
                // The property returns null when BoostsManager has no boost table yet, and Update
                // then does nothing.
                if (BoostsManager.I.boosts == null)
                {
                    return null;
                }

                return BoostsManager.I.boosts[boostType];
            }
        }

        void Update()
        {
            if (boost == null)
            {
                return;
            }

            // The component switches itself off here, so an unavailable boost is drawn once and
            // Update stops running.
            if (!boost.isAvailable)
            {
                workTimeProgressBar.gameObject.SetActive(false);
                sprite_active.gameObject.SetActive(false);
                sprite_coolDownLine.gameObject.SetActive(false);

                sprite_background.gameObject.SetActive(true);
                sprite_background.color = new Color(0.5f, 0.5f, 0.5f);
                sprites_foreground.gameObject.SetActive(false);

                this.enabled = false;
                return;
            }

            // This check relies on the cooldown line still being active from the previous frame.
            // It must run before the line is deactivated below, so the ready effect fires once per
            // cooldown.
            if (sprite_coolDownLine.gameObject.activeSelf && boost.isReadyToUse)
            {
                OnBoostCooldownComplete();
            }

			sprite_active.gameObject.SetActive(boost.isWorking);
            workTimeProgressBar.gameObject.SetActive(boost.isWorking);
            sprite_background.gameObject.SetActive(!boost.isWorking);
            sprites_foreground.gameObject.SetActive(!boost.isWorking);
			sprite_coolDownLine.gameObject.SetActive(!boost.isReadyToUse && !boost.isWorking);

            if (!boost.isReadyToUse && !boost.isWorking)
            {
				// Cooldown progress is remapped into the visible fill range. For example, 30
				// seconds left of 60 gives 0.5, and the fill becomes 0.5 × (0.94 - 0.092) + 0.092
				// = 0.516. Near-complete progress snaps to a full fill.
				float normalizedValue = 1f - (boost.RemainingCooldownTime / BoostsManager.BoostCooldownTime[boostType]);
				sprites_foreground.fillValue = normalizedValue * (fill_maxVal - fill_minVal) + fill_minVal;
                if (Mathf.Approximately(normalizedValue, 1.0f))
                {
                    sprites_foreground.fillValue = 1.0f;
                }
				sprites_foreground.Build();

				sprite_coolDownLine.transform.localPosition = normalizedValue * (coolDownLine_maxPos - coolDownLine_minPos) + coolDownLine_minPos;

                // Fills above half are folded back to 1 minus the fill, so the line width rises
                // and falls symmetrically around the middle of the icon.
                float lowerValue = sprites_foreground.fillValue;
                if (sprites_foreground.fillValue > 0.5f)
                {
                    lowerValue = 1.0f - lowerValue;
                }

                float width = diameter * Mathf.Sin(Mathf.Acos(1 - 2 * lowerValue / diameter));
                coolDownLine.transform.localScale = new Vector3(width, 1, 1);
            }

            if (boost.isWorking)
            {
                // The bar shows the fraction of work time left, going from 1 down to 0.
                float normalizedValue = boost.remainingWorkTime / BoostsManager.BoostWorkTime[boostType];
                workTimeProgressBar.Value = normalizedValue;
            }
        }

        void OnBoostCooldownComplete()
        {
            sprites_foreground.fillValue = 1;
            sprites_foreground.Build();

            EffectManager.I.CreateEffect(EffectType.kEffect_BoostAvailable, this.transform.position);
            AudioManager.Instance.PlaySound(AudioClipId.sound_bonus_ready);
        }

        void OnClick()
        {
            BoostsManager.I.UseBoost(boostType);
        }
    }
}
