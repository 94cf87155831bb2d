using System;
using GarageGames.Torque.Core;
using GarageGames.Torque.GameUtil;

namespace StarterGame
{
    /// <summary>
    /// Sound effects of a player or wolf; for now the death sound.
    /// </summary>
    [TorqueXmlSchemaType]
    public class FPSPlayerEffectsComponent : TorqueComponent
    {
        public string SoundGroupName
        {
            get { return _soundGroupName; }
            set { _soundGroupName = value; }
        }

        public string DeathSoundCueName
        {
            get { return _deathSoundCueName; }
            set { _deathSoundCueName = value; }
        }

        /// <summary>
        /// Plays the death cue; silent when the group or cue is not set.
        /// </summary>
        public void PlayDeathEffect()
        {
            if (SoundManager.IsCreated && !string.IsNullOrEmpty(_soundGroupName) && !string.IsNullOrEmpty(_deathSoundCueName))
            {
                SoundManager.Instance.PlaySound(_soundGroupName, _deathSoundCueName);
            }
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            FPSPlayerEffectsComponent copy = (FPSPlayerEffectsComponent)obj;
            copy.SoundGroupName = SoundGroupName;
            copy.DeathSoundCueName = DeathSoundCueName;
        }

        private string _soundGroupName = null;
        private string _deathSoundCueName = null;
    }
}
