/*
 * Component whose two public methods switch the default player between its UI and player action
 * maps.
 */
using Solbetor.Core;

namespace Solbetor.ExtInput
{
    public class YuInPlayerDefaultSwitchMap : TaltaLorMonoBehaviour
    {
        public void SwitchToUI()
        {
            YuInInput.PlayerDefault.SwitchMapToUI();
        }

        public void SwitchToPlayer()
        {
            YuInInput.PlayerDefault.SwitchMapToPlayer();
        }
    }
}
