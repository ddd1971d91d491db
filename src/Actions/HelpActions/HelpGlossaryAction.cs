using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.Utility;

namespace PrivaLia.AppClient.Actions.HelpActions
{
    /// <summary>
    /// Opens the glossary
    /// </summary>
    [ActionIdAttribute(HasId = true)]
    public class HelpGlossaryAction : HelpAction
    {
        /// <summary>
        /// Identifies this help action as the glossary entry; the base HelpAction uses the category
        /// to decide what to open.
        /// </summary>
        public override ActionNameCategory NameOfAction
        {
            get { return ActionNameCategory.Glossary; }
        }

        /// <summary>
        /// Sets the help directory.
        /// </summary>
        /// <param name="controller">MainFormController - The parent of this action.</param>
        public HelpGlossaryAction(MainFormController controller)
            : base(controller)
        {
        }
    }
}
