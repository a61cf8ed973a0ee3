/*
 * Groups the text shown in location popups: titles and messages for a disabled permission or
 * service, an educational message and button labels. Unset fields stay null.
 */
using UnityEngine;

namespace RGPlugins.Location {

    public struct LocationPopupParams {
        public string permissionDisabledTitle;
        public string permissionDisabledMsg;

        public string serviceDisabledTitle;
        public string serviceDisabledMsg;

        public string appSettingsEducationalMsg;

        public string appSettingText;
        public string settingsText;
        public string cancelText;
        public string okText;
    }

}
