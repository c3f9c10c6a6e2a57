using Assets.Scripts.UI.Base;
using Assets.Scripts.UI.Customs.RoleBar;

namespace Assets.Scripts.UI.Forms
{
    /// <summary>
    /// 角色选择栏界面, shown beside the forms that work on one role.
    /// </summary>
    public class UIRoleSelectBar : BaseForm
    {
        public RoleSelectBar SelectBar;
    }
}
