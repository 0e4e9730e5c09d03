/*
 * List entry for one user. SetStatus fills UserStatus with the description of the V1 status for
 * version 1 and of the V2 status for any other version, leaving creator and placeholder entries
 * unset.
 */
using System.ComponentModel;
using EmulatorFrontendWpf.Utils;
using Zats.Services;

namespace EmulatorFrontendWpf.Controls.CommandParameters.UserCode
{
    public class UserDisplay : NestedDisplayBase
    {
        public override string DisplayName { get; set; } = "User";
        public UserCodeUser User { get => (UserCodeUser)BaseItem; }
        public string UserStatus { get; set; }
        public void SetStatus(byte version)
        {
            if (!IsCreator && !IsPlaceholder)
            {
                UserStatus = version == 1 ? TypeUtils.GetDescription(User.UserIdStatusV1) : TypeUtils.GetDescription(User.UserIdStatusV2);
            }
        }
    }
}
