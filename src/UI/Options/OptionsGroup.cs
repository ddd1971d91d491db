/*
 * Builds a panel of option controls, each bound to a BaseAction, and arranges them with a
 * Syncfusion FlowLayout attached to the panel. Each Initialize method creates a control through
 * the caller's ref argument and registers its flow constraints and default size. It then takes the
 * next vertical slot and tab index from shared counters and adds the control through AddControl,
 * which resizes the panel to its preferred height. CreateOptionsGroup nests further groups, and
 * DetermineState walks the tree so each actionable control, including those in nested groups,
 * refreshes its state.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUIWinForm;
using PrivaLia.Utility;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppClient.UI.Options
{
	public class OptionsGroup : System.Windows.Forms.Panel
	{
		/// <summary>
		/// Passed to FlowLayout as both the horizontal and the vertical gap between controls.
		/// </summary>
		private const int DefaultGap = 5;
		private const int GapBetweenControls = 28;
		private const int LeftMargin = 16;
		private readonly Size defaultCheckboxSize = new Size(200, 16);
		private readonly Size defaultLabelSize = new Size(200, 16);
		private readonly Size defaultComboSize = new Size(150, 24);
		private readonly Size defaultButtonSize = new Size(150, 24);
		private readonly Size defaultEditSize = new Size(150, 24);

		// instance vars
		private readonly FlowLayout flowLayout;
		/// <summary>
		/// Shared by every Initialize method: each control takes the current value and increments
		/// it, so tab order follows creation order.
		/// </summary>
		private int tabIndex;
		/// <summary>
		/// Y offset handed to the next control; GetNextPosition advances it by GapBetweenControls
		/// on every call.
		/// </summary>
		private int nextPosition;
		private Container components;
		public Container Components => components;

		public OptionsGroup()
		{
			InitializeComponent();

			// The object initializer runs after the constructor call, so LayoutMode ends up
			// Horizontal despite the Vertical argument, with margins of 8 on all four sides.
			flowLayout = new FlowLayout(this, FlowLayoutMode.Vertical, FlowAlignment.Justify, DefaultGap, DefaultGap)
			{
				Alignment = FlowAlignment.Justify,
				LayoutMode = FlowLayoutMode.Horizontal,
				BottomMargin = 8,
				ContainerControl = this,
				HorzNearMargin = 8,
				HorzFarMargin = 8,
				TopMargin = 8
			};
		}

		/// <summary>
		/// The nested group matches this panel's width, starts 20 high and is anchored on all
		/// sides. It is added with Controls.Add rather than AddControl, so this panel's height is
		/// not recalculated here, and the group takes no position slot or tab index.
		/// </summary>
		public OptionsGroup CreateOptionsGroup()
		{
			// create new panel
			var optionsGroup = new OptionsGroup();
			flowLayout.SetConstraints(optionsGroup,
				new FlowLayoutConstraints(true, HorzFlowAlign.Justify, VertFlowAlign.Center, true, false, false)
			);
			optionsGroup.Width = Width;
			optionsGroup.Height = 20;

			optionsGroup.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			// add controls
			Controls.Add(optionsGroup);
			return optionsGroup;
		}

		/// <summary>
		/// DropDownList limits the user to entries from stateNames. The label sits to the left,
		/// shows action.Text and takes no tab index.
		/// </summary>
		public void InitializeComboBox(ref AppClientComboBox comboBox, ref AutoLabel label, BaseAction action,
																		StringCollection stateNames)
		{
			// inits
			comboBox = new AppClientComboBox(action, stateNames);
			flowLayout.SetConstraints(comboBox,
				new FlowLayoutConstraints(true, HorzFlowAlign.Justify, VertFlowAlign.Center, true, false, false)
			);
			comboBox.Location = GetNextPosition();
			flowLayout.SetMinimumSize(comboBox, defaultComboSize);
			flowLayout.SetPreferredSize(comboBox, defaultComboSize);
			comboBox.Size = defaultComboSize;
			comboBox.TabIndex = tabIndex++;
			comboBox.DropDownStyle = ComboBoxStyle.DropDownList;

			// create label and set options
			label = new AutoLabel
			{
				LabeledControl = comboBox,
				Position = AutoLabelPosition.Left,
				Size = defaultLabelSize,
				Text = action.Text
			};

			// add controls
			AddControl(comboBox);
			AddControl(label);
		}

		/// <summary>
		/// Same steps as the overload above, except that the combo box is created with currentIndex
		/// as its starting selection.
		/// </summary>
		public void InitializeComboBox(ref AppClientComboBox comboBox, ref AutoLabel label, BaseAction action,
																		StringCollection stateNames, int currentIndex)
		{
			// inits
			comboBox = new AppClientComboBox(action, stateNames, currentIndex);
			flowLayout.SetConstraints(comboBox,
				new FlowLayoutConstraints(true, HorzFlowAlign.Justify, VertFlowAlign.Center, true, false, false)
			);
			comboBox.Location = GetNextPosition();
			flowLayout.SetMinimumSize(comboBox, defaultComboSize);
			flowLayout.SetPreferredSize(comboBox, defaultComboSize);
			comboBox.Size = defaultComboSize;
			comboBox.TabIndex = tabIndex++;
			comboBox.DropDownStyle = ComboBoxStyle.DropDownList;

			// create label and set options
			label = new AutoLabel
			{
				LabeledControl = comboBox,
				Position = AutoLabelPosition.Left,
				Size = defaultLabelSize,
				Text = action.Text
			};

			// add controls
			AddControl(comboBox);
			AddControl(label);
		}

		public void InitializeComboBox(ref AppClientComboBox comboBox, ref AutoLabel label,
			BaseAction action, string resourceName, int currentIndex)
		{
			// The resource string is split on ";" so that each piece becomes one combo entry, then
			// the currentIndex overload builds the controls.
			StringUtil.SplitString(out var stateNames, Resource.String(resourceName), ";");

			// run base method
			InitializeComboBox(ref comboBox, ref label, action, stateNames, currentIndex);
		}

		/// <summary>
		/// Unlike the combo and edit methods, no AutoLabel is created for a check box.
		/// </summary>
		public void InitializeCheckBox(ref AppClientCheckBox checkBox, BaseAction action)
		{
			// inits
			checkBox = new AppClientCheckBox(action);
			flowLayout.SetConstraints(checkBox,
				new FlowLayoutConstraints(true, HorzFlowAlign.Justify, VertFlowAlign.Center, true, false, false)
			);
			flowLayout.SetMinimumSize(checkBox, defaultCheckboxSize);
			flowLayout.SetPreferredSize(checkBox, defaultCheckboxSize);
			checkBox.Location = GetNextPosition();
			checkBox.Size = defaultCheckboxSize;
			checkBox.TabIndex = tabIndex++;

			// add controls
			AddControl(checkBox);
		}

		/// <summary>
		/// The edit is forced to a single line with no wrapping and left-aligned rather than
		/// justified. Its label also consumes a tab index, so an edit followed by a button yields
		/// tab indices 0 (edit), 1 (label), 2 (button).
		/// </summary>
		public void InitializeRichEdit(ref AppClientRichEdit richEdit, ref AutoLabel label,
			string labelText, BaseAction action, string initialText)
		{
			// inits
			richEdit = new AppClientRichEdit(action);
			flowLayout.SetConstraints(richEdit,
				new FlowLayoutConstraints(true, HorzFlowAlign.Left, VertFlowAlign.Center, true, true, false)
			);
			flowLayout.SetMinimumSize(richEdit, defaultEditSize);
			flowLayout.SetPreferredSize(richEdit, defaultEditSize);
			richEdit.Location = GetNextPosition();
			richEdit.Size = defaultEditSize;
			richEdit.TabIndex = tabIndex++;
			richEdit.Multiline = false;
			richEdit.WordWrap = false;
			richEdit.Text = initialText;

			// create label and set options
			label = new AutoLabel
			{
				LabeledControl = richEdit,
				Position = AutoLabelPosition.Left,
				Size = defaultLabelSize,
				TabIndex = tabIndex++,
				Text = labelText
			};

			// add controls
			AddControl(richEdit);
			AddControl(label);
		}

		/// <summary>
		/// Left-aligned in the flow rather than justified like combo boxes and check boxes.
		/// </summary>
		public void InitializeButton(ref AppActionButton button, BaseAction action)
		{
			// inits
			button = new AppActionButton(action);
			flowLayout.SetConstraints(button,
				new FlowLayoutConstraints(true, HorzFlowAlign.Left, VertFlowAlign.Center, true, false, false)
			);
			flowLayout.SetMinimumSize(button, defaultButtonSize);
			flowLayout.SetPreferredSize(button, defaultButtonSize);
			button.Location = GetNextPosition();
			button.Size = defaultButtonSize;
			button.TabIndex = tabIndex++;
				// add controls
			AddControl(button);
		}


		/// <summary>
		/// Nested OptionsGroup children are handled recursively, and controls of any other type are
		/// skipped.
		/// </summary>
		public void DetermineState()
		{
			// Iterate each control
			foreach (Control control in Controls)
			{
				// if control is of type IActionable
				if (control is IActionable)
				{
					// call determine state
					((IActionable)control).DetermineState();
				}
				// if control is of type OptionsGroup
				else if (control is OptionsGroup)
				{
					// call determine state
					((OptionsGroup)control).DetermineState();
				}
			}
		}

		/// <summary>
		/// After each add, the height is reset to PreferredSize.Height and the width is kept, so
		/// the panel grows as controls are added.
		/// </summary>
		private void AddControl(Control control)
		{
			// add control
			Controls.Add(control);

			// resize control
			Size = new Size(Width, PreferredSize.Height);
		}

		private Point GetNextPosition()
		{
			// For example, the first three calls return (16,0), (16,28) and (16,56).
			Point position = new Point(LeftMargin, nextPosition);
			nextPosition += GapBetweenControls;
			return position;
		}

		/// <summary>
		/// Holds the container that the public Components property exposes.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
