/*
 * Connects the rule editor and the rules engine to a Windows Forms front end. It overrides the
 * base RulesEngineController hooks with modal prompts, confirmations, error boxes and a wait
 * cursor around long operations. It also builds new rules, conditions and outcomes from picker
 * dialogs and gives each new condition and outcome a name. StartLoadRules must run before
 * InitializeRulesEngine. InitializeRulesEngine places the engine in the shared CVEngine.Instance,
 * which the naming code later reads through CVEngine.Instance.RulesEngine. The same method
 * subscribes to the engine's breakpoint event, which opens a modal debugger that is held in static
 * fields and shared by every controller instance.
 */
namespace PrivaLia.AppClient.Controllers
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;
	using PrivaLia.AppEngine.Runtime;
	using PrivaLia.AppEngine.Rules;
	using PrivaLia.AppEngine.Rules.CodeExtensions;
	using PrivaLia.AppSpec;
	using PrivaLia.AppSpec.DB;
	using PrivaLia.AppSpec.DB.Identifiers;
	using PrivaLia.AppSpec.Rules.Base;
	using PrivaLia.AppSpec.Rules.Conditions;
	using PrivaLia.AppSpec.Rules.Outcomes;
	using PrivaLia.AppUICommon.Controllers;
	using PrivaLia.AppUIWinForm;
	using PrivaLia.AppUIWinForm.Navigation;
	using PrivaLia.AppUIWinForm.SchemaUI;
	using PrivaLia.Config;
	using PrivaLia.DB.Schema;
	using PrivaLia.Utility;
	using PrivaLia.WinFormCore;
	
	public class AppClientRulesEngineController : RulesEngineController
	{
		/// <summary>
		/// Position and size used to place the debugger window each time it opens. They start at
		/// 50,50 and 690x450, and are overwritten with the window's last position and size every
		/// time the debugger closes, so the next breakpoint reopens it where the user left it.
		/// </summary>
		private static Point debuggerWindowLocation = new Point( 50, 50 );
		private static Size debuggerWindowSize = new Size( 690, 450 );
		
		// ONLY the loader is an expensive operation; you can also call engine.Initialize.
		private RulesLoader rulesLoader;
		/// <summary>
		/// Built once by InitRulesEngineDebuggerForm and reused for every later breakpoint. Because
		/// these fields are static, the form stays tied to the controller instance that first
		/// created it.
		/// </summary>
		private static RuleDebuggerForm debuggerForm;
		private static RulesDebuggerPanel debuggerPanel;
		
		/// <summary>
		/// Decides whether items being committed should also be checked in. It returns false at
		/// once when the engine is not in check-out mode. Otherwise the dialog appears only while
		/// PromptToCheckInRulesWhenCommiting is still true. Example: the user answers Yes and ticks
		/// "don't ask again", so the prompt flag becomes false and the auto flag becomes true, and
		/// every later call returns true with no dialog.
		/// </summary>
		public override bool PromptToCheckInRules( )
		{
			if ( CVEngine.Instance.CheckOutRules )
			{
				if ( PromptToCheckInRulesWhenCommiting )
				{
					NagMessageBox nagMessageBox = new NagMessageBox
						{
							CaptionText = "Check In",
							PromptText  = "The changed items you are commiting are checked out. Do you want to check them in when you commit them?"
						};
					DialogResult dialogResult = nagMessageBox.ShowDialog( );

					// The two flags are updated from the same dialog. Ticking "don't ask again"
					// with No as the answer makes every later call return false silently.
					PromptToCheckInRulesWhenCommiting = !nagMessageBox.DontAskAgain;
					AutoCheckInRulesWhenCommiting     = dialogResult == DialogResult.Yes;
				}

				// When the prompt is skipped, the answer the user gave last time is reused.
				return AutoCheckInRulesWhenCommiting;
			}

			return false;
		}

		/// <summary>
		/// Returns true when the caller may go ahead and modify a rule object. If automatic
		/// check-out is already on, it returns true with no dialog. Otherwise it asks the user, and
		/// a No answer returns false even when "don't ask again" was ticked, so the question comes
		/// back next time.
		/// </summary>
		protected override bool PromptToCheckOutRule( AppObject appObject )
		{
			if ( !AutoCheckOutRulesWhenModifying )
			{
				String objectType;
				// Picks the noun for the prompt from the object's category. Any category other
				// than condition or outcome is called a "rule". The noun fills both {0} slots,
				// e.g. "check out the condition ... check the condition out".
				switch ( appObject.AppSpecification.Category )
				{					
					case AppSpecCategory.RuleCondition:
						objectType = "condition";
						break;

					case AppSpecCategory.RuleOutcome:
						objectType = "outcome";
						break;

					default:
						objectType = "rule";
						break;
				}

				NagMessageBox nagMessageBox = new NagMessageBox
					{
						CaptionText = "Check Out",
						PromptText = string.Format( "You must check out the {0} in order to modify it.  Do you want to check the {0} out now?", objectType )
					};
				DialogResult dialogResult = nagMessageBox.ShowDialog( );

				// base.AutoCheckOutRulesWhenModifying should only be set to true if the customer click "OK". It should never be set to false.
				if ( dialogResult == DialogResult.Yes )
				{
					if ( nagMessageBox.DontAskAgain )
					{
						base.AutoCheckOutRulesWhenModifying = true;
					}

					return true;
				}
				return false;
			}

			return true;
		}

		/// <summary>
		/// A successful check-out stays silent. Only an error code other than NoError is shown, and
		/// the enum value's name goes into the message text.
		/// </summary>
		protected override void ShowCheckOutResult( AppSpecErrorCode errorCode )
		{
			if ( errorCode != AppSpecErrorCode.NoError )
			{
				MessageBox.Show( string.Format( "There was an error checking out the item: {0}", errorCode ) );
			}
		}

		protected override void ShowCheckInResult( AppSpecErrorCode errorCode )
		{
			if ( errorCode != AppSpecErrorCode.NoError )
			{
				MessageBox.Show( string.Format( "There was an error checking in the item: {0}", errorCode ) );
			}
		}


		/// <summary>
		/// Handler for the engine's BreakpointEvent, which InitializeRulesEngine subscribes. The
		/// debugger is built on first use. Its text, current node and background colour are set:
		/// SeaShell before a rule is evaluated, MintCream for every other moment. The saved
		/// position and size are then restored and the window is shown modally. Because the dialog
		/// is modal, the code that raised the event waits until the user closes the debugger.
		/// </summary>
		public void HandleBreakpointHit(object sender, RuleBreakpointEventArgs args)
		{
			InitRulesEngineDebuggerForm();

			// Set text
			debuggerForm.DataDumpText = args.DisplayMessage;

			debuggerForm.SetCurrentNode(args.RuleSpec, args.ChildItem);

			// Set Color
			debuggerForm.DataDumpColor = args.BreakpointMoment == BreakpointMoment.BeforeRuleIsEvaluated ? Color.SeaShell : Color.MintCream;

			// Set the Window's location and size before it is show for the next context
			debuggerPanel.Location     = debuggerWindowLocation;
			// These must be set before ShowRulesEngineDebuggerForm, which shows the window and
			// then reads the same values back.
			debuggerPanel.Size         = debuggerWindowSize;
			
			// Set the Right side data view location within the debuggerWindow
			debuggerPanel.SetDataViewContext(args.RuleContext);
			// show debugger form.
			ShowRulesEngineDebuggerForm();
		}
		
		/// <summary>
		/// Must run before InitializeRulesEngine, which hands this loader to the engine and then
		/// clears the field.
		/// </summary>
		public void StartLoadRules( )
		{
			rulesLoader = new RulesLoader();
			rulesLoader.StartLoad();
		}

		/// <summary>
		/// Creates a new RulesEngine and initializes it from the loader made by StartLoadRules. If
		/// StartLoadRules was never called, or was not called again after a previous
		/// initialization, the field is null and null is what gets passed to Initialize. Later code
		/// in this class reaches the engine only through CVEngine.Instance.RulesEngine, so naming
		/// new conditions and outcomes depends on this method having run.
		/// </summary>
		public void InitializeRulesEngine( )
		{
			// Create the rules Engine
			RulesEngine engine = new RulesEngine( );

			// Initialize the Engine using the rule loader --provide the "ConfirmObjectCheckedOut" event handler
			engine.Initialize( rulesLoader, OnConfirmObjectCheckedOut );

			// The rule, condition and outcome summaries are copied only when a loader exists. With
			// a null loader the previous summaries are left in place.
			if ( rulesLoader != null )
			{
				// Set the RuleSummaries
				RuleSummaries      = rulesLoader.RuleSummaries;
				ConditionSummaries = rulesLoader.ConditionSummaries;
				OutcomeSummaries   = rulesLoader.OutcomeSummaries;
			}

			// Drops the loader reference so a later initialization does not reuse it.
			rulesLoader = null;

			// Add the engine to CVEngine.Instance, add the listener events
			CVEngine.Instance.RulesEngine = engine;
			// The handlers are attached to the new engine instance. Calling this method again
			// builds another engine and subscribes to that one too.
			CVEngine.Instance.RulesEngine.StatusMessageEvent += OnShowMessageInStatusbar;
			CVEngine.Instance.RulesEngine.BreakpointEvent    += HandleBreakpointHit;
		}

		/// <summary>
		/// Wraps the base operation in a wait cursor. The using block disposes the cursor object
		/// when the base call returns or throws. The wrappers that follow use the same pattern.
		/// </summary>
		public override void ConsolidateDuplicateConditionsAndOutcomes()
		{
			using ( var cursor = new WaitCursorCV() )
			{
				base.ConsolidateDuplicateConditionsAndOutcomes( );
			}
		}

		public override void ConsolidateDuplicateOutcomes(RuleOutcomeSpec outcomeSpec)
		{
			using ( var cursor = new WaitCursorCV() )
			{
				base.ConsolidateDuplicateOutcomes( outcomeSpec );
			}
		}

		public override void ConsolidateDuplicateConditions(RuleConditionSpec conditionSpec)
		{
			using ( var cursor = new WaitCursorCV() )
			{
				base.ConsolidateDuplicateConditions( conditionSpec );
			}
		}

		public override void DeleteUnusedOutcomes()
		{
			using ( var cursor = new WaitCursorCV() )
			{
				base.DeleteUnusedOutcomes( );
			}
		}

		public override void DeleteUnusedConditions()
		{
			using ( var cursor = new WaitCursorCV() )
			{
				base.DeleteUnusedConditions( );
			}
		}

		/// <summary>
		/// Runs the base search under a wait cursor, then tells the user when nothing was found for
		/// a specific outcome. With a null outcomeSpec no message is shown in either case. The base
		/// result is returned unchanged.
		/// </summary>
		public override bool FindDuplicateOutcomes(RuleOutcomeSpec outcomeSpec)
		{
			bool foundDupes;
			using ( var cursor = new WaitCursorCV() )
			{
				foundDupes = base.FindDuplicateOutcomes( outcomeSpec );
			}

			// If a duplicate has not been found and the outcomeSpec is not equal to null
			//  then print the "No Outcome Duplicates text"
			if( !foundDupes && outcomeSpec != null )
			{
				// The outcome's name is passed to Resource.String as an extra argument alongside
				// the text key.
				MessageBox.Show( Resource.String("NoDuplicateOutcomes.Text", outcomeSpec.OutcomeName), Resource.String("DeleteDuplicateOutcomes.Caption"), MessageBoxButtons.OK);
			}

			return foundDupes;
		}

		public override bool FindDuplicateConditions(RuleConditionSpec conditionSpec)
		{
			bool foundDupes;
			using ( var cursor = new WaitCursorCV() )
			{
				foundDupes = base.FindDuplicateConditions( conditionSpec );
			}

			// If a duplicate has not been found and the conditionSpec is not equal to null
			//  then print the "No Condition Duplicates text"
			if( !foundDupes && conditionSpec != null )
			{
				MessageBox.Show( Resource.String("NoDuplicateConditions.Text", conditionSpec.ConditionName), Resource.String("DeleteDuplicateConditions.Caption"), MessageBoxButtons.OK);
			}

			return foundDupes;
		}

		/// <summary>
		/// The rule is deleted only when the user presses OK. Cancel or closing the box leaves it
		/// untouched. The condition and outcome overloads below follow the same rule.
		/// </summary>
		public override void DeleteRule(RuleSpec ruleSpec)
		{
			DialogResult result = MessageBox.Show(Resource.String("DeleteRule.Text"), Resource.String("DeleteRule.Caption"), MessageBoxButtons.OKCancel);
			if (result == DialogResult.OK)
				base.DeleteRule(ruleSpec);
		}

		public override void DeleteCondition(RuleConditionSpec conditionSpec)
		{
			DialogResult result = MessageBox.Show(Resource.String("DeleteCondition.Text"), Resource.String("DeleteCondition.Caption"), MessageBoxButtons.OKCancel);
			if (result == DialogResult.OK)
				base.DeleteCondition(conditionSpec);
		}

		public override void DeleteOutcome(RuleOutcomeSpec outcomeSpec)
		{
			DialogResult result = MessageBox.Show(Resource.String("DeleteOutcome.Text"), Resource.String("DeleteOutcome.Caption"), MessageBoxButtons.OKCancel);
			if (result == DialogResult.OK)
				base.DeleteOutcome(outcomeSpec);
		}

		/// <summary>
		/// Adds a message box on failure around the base result. The Add overloads below all follow
		/// this pattern and return the base result unchanged.
		/// </summary>
		public override bool AddExistingCondition(RuleSpec ruleSpec, RuleConditionSpec relativeCondition)
		{
			if (!base.AddExistingCondition(ruleSpec, relativeCondition))
			{
				MessageBox.Show(Resource.String("UnableToAddExistingCondition.Text"));
				return false;
			}
			return true;
		}

		public override bool AddExistingCondition(
			RuleSpec ruleSpec,
			RuleConditionSpec newCondition,
			RuleConditionSpec relativeCondition)
		{
			if (!base.AddExistingCondition(ruleSpec, newCondition, relativeCondition))
			{
				MessageBox.Show(Resource.String("UnableToAddExistingCondition.Text"));
				return false;
			}
			return true;
		}

		public override bool AddExistingOutcome(RuleSpec ruleSpec)
		{
			if (!base.AddExistingOutcome(ruleSpec))
			{
				MessageBox.Show(Resource.String("UnableToAddExistingOutcome.Text"));
				return false;
			}
			return true;
		}

		/// <summary>
		/// For a new condition this shows the same resource string as the existing-condition
		/// overloads. AddOutcome likewise reuses the existing-outcome text.
		/// </summary>
		public override bool AddCondition(RuleSpec ruleSpec, RuleConditionSpec conditionSpec)
		{
			if (!base.AddCondition(ruleSpec, conditionSpec))
			{
				MessageBox.Show(Resource.String("UnableToAddExistingCondition.Text"));
				return false;
			}
			return true;
		}

		public override bool AddOutcome(RuleSpec ruleSpec, RuleOutcomeSpec outcomeSpec)
		{
			if (!base.AddOutcome(ruleSpec, outcomeSpec))
			{
				MessageBox.Show(Resource.String("UnableToAddExistingOutcome.Text"));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns the conditions picked in the dialog, or null when the dialog ends with anything
		/// other than OK.
		/// </summary>
		protected override List<RuleConditionSpec> GetExistingConditions()
		{
			ConditionPicker conditionPicker = new ConditionPicker();
			DialogResult result = conditionPicker.ShowDialog();
			if (result == DialogResult.OK)
			{
				return conditionPicker.RuleConditionSpecs;
			}
			return null;
		}

		/// <summary>
		/// Same pattern as GetExistingConditions. The picker is given the rule it is picking
		/// outcomes for.
		/// </summary>
		protected override List<RuleOutcomeSpec> GetExistingOutcomes(RuleSpec ruleSpec)
		{
			OutcomePicker outcomePicker = new OutcomePicker(ruleSpec);
			DialogResult result = outcomePicker.ShowDialog();
			if (result == DialogResult.OK)
			{
				return outcomePicker.RuleOutcomeSpecs;
			}
			return null;
		}

		protected override bool PromptForTaskId(out String taskId)
		{
			return PrivaLiaAppClient.PromptForTaskId(out taskId);
		}
		
		public override void DisplayErrorsUpdating()
		{
			MessageBox.Show( Resource.String("DisplayRuleErrors.Text"), Resource.String("DisplayRuleErrors.Caption"), MessageBoxButtons.OK, MessageBoxIcon.Stop );
		}

		public override void UpdateRuleSpecs()
		{
			using ( var cursor = new WaitCursorCV() )
			{
				base.UpdateRuleSpecs( );
			}
		}

		public override void UndoChanges(AppObject ruleObject)
		{
			using ( var cursor = new WaitCursorCV() )
			{
				base.UndoChanges( ruleObject );
			}
		}

		/// <summary>
		/// Asks for confirmation first, so the wait cursor appears only after OK. Any other answer
		/// leaves all changes in place.
		/// </summary>
		public override void UndoAllChanges()
		{
			DialogResult result = MessageBox.Show(Resource.String("UndoAllRuleChanges.Text"), Resource.String("UndoAllRuleChanges.Caption"), MessageBoxButtons.OKCancel);
			if (result == DialogResult.OK)
			{
				using ( var cursor = new WaitCursorCV() )
				{
					base.UndoAllChanges( );
				}
			}
		}

		/// <summary>
		/// Builds an empty rule of the given type from a picker dialog that matches that type. It
		/// returns null when the type is not handled, when the dialog is cancelled, or when the
		/// picker yields no field or table. Each case that breaks out of the switch falls through
		/// to the final return null.
		/// </summary>
		protected override RuleSpec CreateRule( RuleType ruleType )
		{
			switch ( ruleType )
			{
				case RuleType.OnEntry:
				case RuleType.BeforeCommit:
				case RuleType.BeforeRecordCommit:
				case RuleType.AfterCommit:
				case RuleType.OnRecordCreation:
				{
					// Field-triggered rule types need a table plus a field. The picker lists data
					// and lookup tables with field selection enabled.
					TableFieldPicker tablePicker = new TableFieldPicker
						{
							TableTypes = TableTypes.Data | TableTypes.Lookup,
							Text       = "Fields",
							PickFields = true
						};
					tablePicker.ShowDialog( );
					if ( tablePicker.DialogResult == DialogResult.OK )
					{
						TableFieldSpec tableFieldSpec = tablePicker.TableFieldSpec;
						if ( tableFieldSpec != null )
						{
							return new FieldEvalRuleSpec( ruleType, tableFieldSpec );
						}
					}
					break;
				}

				// Page and subform rules are tied to a sheet and a control. The names go to the
				// spec without an emptiness check, unlike the table-based cases below.
				case RuleType.OnPageLoad:
				case RuleType.AfterSubformRecordNavigate:
				{
					SheetControlPicker sheetPicker = new SheetControlPicker( );
					sheetPicker.ShowDialog( );
					if ( sheetPicker.DialogResult == DialogResult.OK )
					{
						string sheetName   = sheetPicker.SheetName;
						string controlName = sheetPicker.ControlName;
						return new NamedControlRuleSpec( ruleType, sheetName, controlName );
					}
					break;
				}

				// This picker hides the control name, so only a sheet is chosen.
				case RuleType.ValidateRequiredFields:
				{
					var sheetPicker = new SheetControlPicker {HideControlName = true};
					sheetPicker.ShowDialog( );

					if ( sheetPicker.DialogResult == DialogResult.OK )
					{
						String sheetName = sheetPicker.SheetName;
						return new ValidateRequiredFieldsRuleSpec( ruleType, sheetName );
					}
					break;
				}

				case RuleType.AttributeFieldGroup:
				{
					var sheetPicker = new SheetControlPicker {HideControlName = true};
					sheetPicker.ShowDialog( );

					if ( sheetPicker.DialogResult == DialogResult.OK )
					{
						String sheetName = sheetPicker.SheetName;
						return new AttributeFieldGroupRuleSpec( ruleType, sheetName );
					}
					break;
				}

				// The picker here does not set PickFields, so it is used to choose a table. An
				// empty table name yields no rule.
				case RuleType.AfterSave:
				{
					TableFieldPicker tablePicker = new TableFieldPicker {Text = "Tables"};
					tablePicker.ShowDialog( );

					if ( tablePicker.DialogResult == DialogResult.OK )
					{
						string tableName = tablePicker.TableName;
						if ( !string.IsNullOrEmpty( tableName ) )
						{
							return new AddRecordRuleSpec( ruleType, tableName );
						}
					}

					break;
				}

				case RuleType.UploadDocument:
				{
					TableFieldPicker tablePicker = new TableFieldPicker {Text = "Tables"};
					tablePicker.ShowDialog( );
					if ( tablePicker.DialogResult == DialogResult.OK )
					{
						string upDocTableName = tablePicker.TableName;
						if ( !string.IsNullOrEmpty( upDocTableName ) )
						{
							return new UploadDocumentRuleSpec( ruleType, upDocTableName );
						}
					}

					break;
				}

				default:
					return null;
			}

			return null;
		}

		/// <summary>
		/// Builds an unsaved condition of the given type. Table and field defaults are taken from
		/// the rule when it exposes them, and they preselect the picker. If the Control key is held
		/// and a rule was passed, the field-compare paths use those defaults directly and skip the
		/// picker. Every path names the condition through RuleUtil.IncrementRuleName against the
		/// engine's current ConditionSpecs and stores the result as both AppObjectName and
		/// ConditionName. It returns null when a picker is cancelled.
		/// </summary>
		protected override RuleConditionSpec CreateCondition( ConditionType conditionType, RuleSpec ruleSpec )
		{
			// Control.ModifierKeys is read at the moment this runs, so the keyboard state when the
			// command fires picks the shortcut path.
			bool useDefaultsFromRule    = ruleSpec != null && Control.ModifierKeys == Keys.Control;
			string defaultFieldName = string.Empty;
			string defaultTableName = string.Empty;

			if ( ruleSpec != null )
			{
				if ( ruleSpec is IRuleUsesTableName )
				{
					defaultTableName = ( (IRuleUsesTableName)ruleSpec ).TableName;
				}

				if ( ruleSpec is FieldEvalRuleSpec )
				{
					// Only FieldEvalRuleSpec provides a field default. Example: a field rule on
					// table T and field F with Control held gives a condition on T.F with no
					// dialog.
					defaultFieldName = ( (FieldEvalRuleSpec)ruleSpec ).FieldName.FieldName;
				}
			}

			switch ( conditionType )
			{
				case ConditionType.Expression:
				{
					var c = new RuleConditionExpression( );
					return InitializeExpressionCondition( c );
				}

				case ConditionType.EstablishContext:
				{
					// Goes through the same expression helper as Expression. The helper picks its
					// base name from UseContextFromCondition.
					var c = new RuleConditionEstablishContext();
					return InitializeExpressionCondition( c );
				}

				case ConditionType.MultiFieldCompare:
				{
					return CreateMultiFieldCompareCondition( conditionType, defaultTableName, defaultFieldName, useDefaultsFromRule );
				}

				case ConditionType.Platform:
				{
					// Platform, role and resource-group conditions need no picker. They are only
					// named, with the fixed base name as the starting point.
					var c               = new PlatformConditionSpec();
					String conditionName = "PlatformCondition";
					conditionName = RuleUtil.IncrementRuleName( CVEngine.Instance.RulesEngine.ConditionSpecs, conditionName );
					c.AppObjectName = conditionName;
					c.ConditionName = conditionName;
					return c;
				}

				case ConditionType.OrgRole:
				{
					var c = new OrgRoleConditionSpec();
					// Generate a condition name
					String conditionName = "OrgRoleCondition";
					conditionName = RuleUtil.IncrementRuleName( CVEngine.Instance.RulesEngine.ConditionSpecs, conditionName );
					c.AppObjectName = conditionName;
					c.ConditionName = conditionName;
					return c;
				}

				case ConditionType.ResourceGroup:
				{
					var c = new ResourceGroupConditionSpec();
					// Generate a condition name
					String conditionName = "ResourceGroupCondition";
					conditionName = RuleUtil.IncrementRuleName( CVEngine.Instance.RulesEngine.ConditionSpecs, conditionName );
					c.AppObjectName = conditionName;
					c.ConditionName = conditionName;
					return c;
				}

				default:
				{
					// Every condition type not listed above becomes a single field comparison. The
					// type value itself does not change what gets built.
					return CreateFieldCompareCondition( conditionType, defaultTableName, defaultFieldName, useDefaultsFromRule );
				}
			}
		}
		
		/// <summary>
		/// Builds a multi-field condition with one FieldValueCompare for the chosen first field,
		/// and returns null if no field is picked. The name has the form
		/// "MultiFieldCompareCondition_" followed by the field's TableFieldName, and is then passed
		/// through IncrementRuleName.
		/// </summary>
		private RuleConditionSpec CreateMultiFieldCompareCondition( ConditionType conditionType, String defaultTableName, String defaultFieldName, Boolean useDefaultsFromRule )
		{
			var condition = new RuleConditionMultiFieldCompare();
			
			// Target Field
			TableFieldSpec targetField = GetTargetFieldForCondition("First Field", defaultTableName, defaultFieldName, useDefaultsFromRule);
			if ( targetField != null )
			{
				// If the SourceField is a lookup, CompareToValue must be a list
				DataRelation lookupRelation = SchemaManager.Schema.GetLookupTableRelation( targetField );
				
				DataSourceIdentifier compareToValue;
				if ( lookupRelation != null )
				{
					compareToValue = new ListLiteralValueIdentifier( );
				}
				else
				{
					compareToValue = new LiteralValueIdentifier( );
				}

				// The comparison value is an empty literal, either a list or a single value,
				// depending on whether the field has a lookup relation.
				FieldValueCompare fieldValueCompare = new FieldValueCompare( targetField, compareToValue);
				fieldValueCompare.Operation = 3;
				condition.FieldCriteria.Add(fieldValueCompare);

				String conditionName = String.Format("MultiFieldCompareCondition_{0}", targetField.TableFieldName );  
				conditionName = RuleUtil.IncrementRuleName( CVEngine.Instance.RulesEngine.ConditionSpecs, conditionName );
				
				condition.AppObjectName = conditionName;
				condition.ConditionName = conditionName;

				return condition;
			}
			
			return null;
		}

		/// <summary>
		/// Same steps as CreateMultiFieldCompareCondition, except that the field and comparison
		/// value are set on the condition itself rather than added to a criteria list. The picker
		/// is titled "Fields".
		/// </summary>
		private RuleConditionSpec CreateFieldCompareCondition( ConditionType conditionType, String defaultTableName, String defaultFieldName, Boolean useDefaultsFromRule )
		{
			var condition = new RuleConditionFieldCompare();
			
			// Target Field
			TableFieldSpec targetField = GetTargetFieldForCondition("Fields", defaultTableName, defaultFieldName, useDefaultsFromRule);
			if ( targetField != null )
			{
				condition.SourceField = targetField;
				condition.Operation = 3;

				// If the SourceField is a lookup, CompareToValue must be a list
				DataRelation lookupRelation = SchemaManager.Schema.GetLookupTableRelation( targetField );
				if ( lookupRelation != null )
				{
					condition.CompareToValue = new ListLiteralValueIdentifier();
				}
				else
				{
					condition.CompareToValue = new LiteralValueIdentifier();
				}

				String conditionName = String.Format("FieldCompareCondition_{0}", targetField.TableFieldName );  
				conditionName = RuleUtil.IncrementRuleName( CVEngine.Instance.RulesEngine.ConditionSpecs, conditionName );
				
				condition.AppObjectName = conditionName;
				condition.ConditionName = conditionName;
				
				return condition;
			}
			
			return null;
		}
		
		/// <summary>
		/// Asks for an expression and stores its name and its category, turned into a string, on
		/// the condition. It then names the condition "&lt;base&gt;_&lt;expression&gt;", where the
		/// base depends on UseContextFromCondition. It returns null on cancel, and the unsaved
		/// condition object is discarded.
		/// </summary>
		private static RuleConditionSpec InitializeExpressionCondition(RuleConditionExpression ruleConditionExpression)
		{
			ExpressionPicker expressionPicker = new ExpressionPicker();
			expressionPicker.ShowDialog();
			if (expressionPicker.DialogResult == DialogResult.OK)
			{
				string expressionName = expressionPicker.ExpressionName;
				ruleConditionExpression.ExpressionName = expressionName;
				ruleConditionExpression.ExpressionCategory = expressionPicker.Category.ToString();

				String baseName = ruleConditionExpression.UseContextFromCondition ? "EstablishContextCondition" : "ExpressionCondition";
				string format = String.Format( "{0}_{1}", baseName, expressionName );  
				string conditionName = RuleUtil.IncrementRuleName( CVEngine.Instance.RulesEngine.ConditionSpecs, format );
				ruleConditionExpression.AppObjectName = conditionName;
				ruleConditionExpression.ConditionName = conditionName;
				
				return ruleConditionExpression;
			}
			return null;
		}

		/// <summary>
		/// Mirror of InitializeExpressionCondition for outcomes. The name is checked against the
		/// engine's OutcomeSpecs, and the base name depends on UseContextFromOutcome.
		/// </summary>
		private static RuleOutcomeSpec InitializeExpressionOutcome(ExpressionOutcomeSpec expressionOutcomeSpec)
		{
			ExpressionPicker expressionPicker = new ExpressionPicker();
			expressionPicker.ShowDialog();
			if (expressionPicker.DialogResult == DialogResult.OK)
			{
				string expressionName = expressionPicker.ExpressionName;
				expressionOutcomeSpec.ExpressionName = expressionName;
				expressionOutcomeSpec.ExpressionCategory = expressionPicker.Category.ToString();

				String baseName = expressionOutcomeSpec.UseContextFromOutcome ? "EstablishContextOutcome" : "ExpressionOutcome";
				string format = String.Format( "{0}_{1}", baseName, expressionName);
				string outcomeName = RuleUtil.IncrementRuleName( CVEngine.Instance.RulesEngine.OutcomeSpecs, format );
				expressionOutcomeSpec.AppObjectName = outcomeName;
				expressionOutcomeSpec.OutcomeName = outcomeName;

				return expressionOutcomeSpec;
			}
			return null;
		}

		/// <summary>
		/// Returns a table name for the five record or attribute outcome types and an empty string
		/// for all other types, without showing a dialog for them. It also returns empty when the
		/// picker is cancelled. With Control held and a non-empty default, it returns the default
		/// and shows no picker.
		/// </summary>
		private static string GetTargetTableForOutcome( OutcomeType outcomeType, string defaultTableName, bool useDefaultsFromRule )
		{
			switch ( outcomeType )
			{
				case OutcomeType.AddRecord:
				case OutcomeType.AddRecordConditionalDupe:
				case OutcomeType.AddRecordNoDupes:
				case OutcomeType.DeleteRecord:
				case OutcomeType.AttributeFieldGroup:
				{
					if ( useDefaultsFromRule && !string.IsNullOrEmpty( defaultTableName ) )
					{
						return defaultTableName;
					}

					//just need the primary table name
					TableFieldPicker targetTablePicker = new TableFieldPicker
						{
							Text = "Target Table",
							TableName = defaultTableName
						};
					targetTablePicker.ShowDialog();
					if (targetTablePicker.DialogResult != DialogResult.OK)
					{
						return string.Empty;
					}

					// Can still be empty after OK if no table was chosen. CreateOutcome checks for
					// this before building an outcome.
					return targetTablePicker.TableName;
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Returns a target field for the eight field-writing outcome types and null for all
		/// others. The shortcut needs both default names to be non-empty, so a rule that supplies
		/// only a table still opens the picker, with that table preselected.
		/// </summary>
		private static TableFieldSpec GetTargetFieldForOutcome( OutcomeType outcomeType, string defaultTableName, string defaultFieldName, bool useDefaultsFromRule )
		{
			switch ( outcomeType )
			{
				case OutcomeType.AddAdjustedCalendarDays:
				case OutcomeType.AddBusinessDays:
				case OutcomeType.AddCalendarDays:
				case OutcomeType.AddToValue:
				case OutcomeType.DecrementNumber:
				case OutcomeType.IncrementNumber:
				case OutcomeType.RequiredField:
				case OutcomeType.SetValue:
				{
					if ( useDefaultsFromRule && !string.IsNullOrEmpty(defaultTableName) && !string.IsNullOrEmpty(defaultFieldName))
					{
						return new TableFieldSpec( defaultTableName, defaultFieldName );
					}

					TableFieldPicker targetFieldPicker = new TableFieldPicker
						{
							Text = "Target Field",
							TableTypes = TableTypes.Data | TableTypes.Lookup,
							PickFields = true,
							TableName = defaultTableName,
							FieldName = defaultFieldName
						};
					targetFieldPicker.ShowDialog();
					if (targetFieldPicker.DialogResult != DialogResult.OK)
					{
						return null;
					}

					return targetFieldPicker.TableFieldSpec;
				}
			}

			return null;
		}

		/// <summary>
		/// Shared by both field-compare builders. It returns a spec built straight from the
		/// defaults when the shortcut applies, otherwise the picker's selection, or null on cancel.
		/// </summary>
		private static TableFieldSpec GetTargetFieldForCondition( string dialogText, string defaultTableName, string defaultFieldName, bool useDefaultsFromRule )
		{
			if (useDefaultsFromRule && !string.IsNullOrEmpty(defaultTableName) && !string.IsNullOrEmpty(defaultFieldName))
			{
				return new TableFieldSpec(defaultTableName, defaultFieldName);
			}

			TableFieldPicker targetFieldPicker = new TableFieldPicker
				{
					Text       = dialogText,
					TableTypes = TableTypes.Data | TableTypes.Lookup,
					PickFields = true,
					TableName  = defaultTableName,
					FieldName  = defaultFieldName
				};
			targetFieldPicker.ShowDialog();
			if ( targetFieldPicker.DialogResult != DialogResult.OK )
			{
				return null;
			}
			return targetFieldPicker.TableFieldSpec;
		}

		/// <summary>
		/// Builds several set-value outcomes from one dialog. It returns null on cancel and also
		/// when the dialog returns an empty or null list. Each item is cast to SetValueOutcomeSpec,
		/// so any other outcome type in the list throws InvalidCastException.
		/// </summary>
		protected override List<RuleOutcomeSpec> CreateSetValueOutcomes()
		{
			MultiSetValueOutcomeDialog dialog = new MultiSetValueOutcomeDialog();

			if(dialog.ShowDialog() == DialogResult.OK )
			{
				List<RuleOutcomeSpec> setValueOutcomes = dialog.Outcomes;
				if ( setValueOutcomes != null && setValueOutcomes.Count > 0 )
				{
					foreach ( RuleOutcomeSpec outcomeSpec in setValueOutcomes )
					{
						SetValueOutcomeSpec outcome = (SetValueOutcomeSpec) outcomeSpec;
						
						outcome.SourceDataIdentifier = new LiteralValueIdentifier();

						// Here the display name "Set <field>" and the incremented object name
						// "SetValue_<field>" differ. In the single-outcome paths both names come
						// from InitializeOutcomeName instead.
						string outcomeName = String.Format("Set {0}", outcome.TargetField.TableFieldName );
						outcome.OutcomeName = outcomeName;
						outcome.AppObjectName = RuleUtil.IncrementRuleName( CVEngine.Instance.RulesEngine.OutcomeSpecs, String.Format( "SetValue_{0}", outcome.TargetField.TableFieldName ) );
					}
					return setValueOutcomes;
				}
			}
			return null;
		}

		/// <summary>
		/// Passes the dialog's outcomes through unchanged. An empty list is turned into null, the
		/// same result as a cancel.
		/// </summary>
		protected override List<RuleOutcomeSpec> CreateAddRecordOutcomes()
		{
			MultiAddRecordOutcomeDialog dialog = new MultiAddRecordOutcomeDialog();

			if ( dialog.ShowDialog( ) == DialogResult.OK )
			{
				List<RuleOutcomeSpec> addRecordOutcomes = dialog.Outcomes;
				if ( addRecordOutcomes != null && addRecordOutcomes.Count > 0 )
				{
					return addRecordOutcomes;
				}
			}
			return null;
		}

		protected override List<RuleConditionSpec> CreateFieldCompareConditions()
		{
			MultiFieldCompareConditionDialog dialog = new MultiFieldCompareConditionDialog();
			
			if(dialog.ShowDialog() == DialogResult.OK )
			{
				List<RuleConditionSpec> conditions = dialog.Conditions;
				if ( conditions != null && conditions.Count > 0 )
				{
					return conditions;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Builds one unsaved outcome of the given type. Both target lookups run before the switch,
		/// but their type lists do not overlap, so at most one picker opens there. Each case then
		/// checks the value it needs and returns null when it is missing. Types that need neither
		/// value, such as MessageBox or SendEmail, are built directly. Names come from
		/// RuleUtil.InitializeOutcomeName with a base of "&lt;Type&gt;_&lt;field or table&gt;".
		/// </summary>
		protected override RuleOutcomeSpec CreateOutcome( OutcomeType outcomeType, RuleSpec ruleSpec )
		{
			bool useDefaultsFromRule = ruleSpec != null && Control.ModifierKeys == Keys.Control;
			string defaultFieldName = string.Empty;
			string defaultTableName = string.Empty;

			if ( ruleSpec != null )
			{
				if ( ruleSpec is IRuleUsesTableName )
				{
					defaultTableName = ( (IRuleUsesTableName)ruleSpec ).TableName;
				}

				if( ruleSpec is FieldEvalRuleSpec )
				{
					defaultFieldName = ( (FieldEvalRuleSpec)ruleSpec ).FieldName.FieldName;
				}
			}

			TableFieldSpec targetField = GetTargetFieldForOutcome( outcomeType, defaultTableName, defaultFieldName, useDefaultsFromRule);
			string table = GetTargetTableForOutcome( outcomeType, defaultTableName, useDefaultsFromRule );

			switch ( outcomeType )
			{
				case OutcomeType.AddAdjustedCalendarDays:
				{
					if ( targetField != null )
					{
						// Date and number outcomes start with an empty literal source value for
						// the user to fill in later.
						var outcome = new AddAdjCalDayOutcomeSpec { TargetField = targetField, SourceDataIdentifier = new LiteralValueIdentifier() };
						RuleUtil.InitializeOutcomeName( outcome, string.Format( "AddAdjustedCalendarDays_{0}", targetField.TableFieldName ) );
						return outcome;
					}

					break;
				}
				case OutcomeType.AddBusinessDays:
				{
					if ( targetField != null )
					{
						var outcome = new AddBusDayOutcomeSpec { TargetField = targetField, SourceDataIdentifier = new LiteralValueIdentifier() };
						RuleUtil.InitializeOutcomeName( outcome, string.Format( "AddBusinessDays_{0}", targetField.TableFieldName ) );
						return outcome;
					}

					break;
				}
				
				case OutcomeType.AddCalendarDays:
				{
					if ( targetField != null )
					{
						var outcome = new AddCalDayOutcomeSpec { TargetField = targetField, SourceDataIdentifier = new LiteralValueIdentifier() };
						RuleUtil.InitializeOutcomeName( outcome, string.Format( "AddCalendarDays_{0}", targetField.TableFieldName ) );
						return outcome;
					}

					break;
				}
				
				case OutcomeType.AddRecord:
				{
					if ( !string.IsNullOrEmpty( table ) )
					{
						// Only this plain add-record outcome sets a duplication filter explicitly,
						// choosing to skip the check. The two dupe-handling variants leave the
						// filter at whatever their own spec type sets.
						AddRecOutcomeSpec outcome = new AddRecOutcomeSpec
						{
							TableName                 = table,
							SourceDataIdentifier      = new LiteralValueIdentifier(),
							ContextualDuplicationFilter = ContextualDuplicationFilter.SkipDuplicationCheck
						};
						RuleUtil.InitializeOutcomeName( outcome, string.Format( "AddRecord_{0}", table ) );
						return outcome;
					}

					break;
				}
				
				case OutcomeType.AddRecordConditionalDupe:
				{
					if ( !string.IsNullOrEmpty( table ) )
					{
						AddRecConDupOutcomeSpec outcome = new AddRecConDupOutcomeSpec
						{
							TableName                 = table,
							SourceDataIdentifier      = new LiteralValueIdentifier()
						};
						RuleUtil.InitializeOutcomeName( outcome, string.Format( "AddRecordConditionalDupe_{0}", table ) );
						return outcome;
					}

					break;
				}
				
				case OutcomeType.AddRecordNoDupes:
				{
					if ( !string.IsNullOrEmpty( table ) )
					{
						AddRecNoDupOutcomeSpec outcome = new AddRecNoDupOutcomeSpec
						{
							TableName                 = table,
							SourceDataIdentifier      = new LiteralValueIdentifier(),
						};
						RuleUtil.InitializeOutcomeName(outcome, string.Format("AddRecordNoDupes_{0}", table));
						return outcome;
					}

					break;
				}
				
				case OutcomeType.DecrementNumber:
				{
					if ( targetField != null )
					{
						var outcome = new DecrementNumberOutcomeSpec { TargetField = targetField, SourceDataIdentifier = new LiteralValueIdentifier() };
						RuleUtil.InitializeOutcomeName( outcome, string.Format( "DecrementNumber_{0}", targetField.TableFieldName ) );
						return outcome;
					}

					break;
				}
				
				case OutcomeType.DeleteRecord:
				{
					if ( !string.IsNullOrEmpty( table ) )
					{
						var outcome = new DelRecOutcomeSpec
						{
							TableName            = table,
							SourceDataIdentifier = new LiteralValueIdentifier()
						};
						RuleUtil.InitializeOutcomeName( outcome, string.Format( "DeleteRecord_{0}", table ) );
						return outcome;
					}

					break;
				}

				case OutcomeType.IncrementNumber:
				{
					if ( targetField != null )
					{
						var outcome = new IncrementNumberOutcomeSpec { TargetField = targetField, SourceDataIdentifier = new LiteralValueIdentifier() };
						RuleUtil.InitializeOutcomeName( outcome, string.Format( "IncrementNumber_{0}", targetField.TableFieldName ) );
						return outcome;
					}

					break;
				}

				case OutcomeType.MessageBox:
				{
					var outcome = new MessageBoxOutcome();
					RuleUtil.InitializeOutcomeName( outcome, "MessageBox" );
					return outcome;
				}

				case OutcomeType.MakeReadOnly:
				case OutcomeType.MakeWritable:
				{
					return CreateReadOnlyOutcome( outcomeType );
				}

				case OutcomeType.RequiredField:
				{
					if ( targetField != null )
					{
						// The required-field outcome takes the field through
						// TargetFieldWriterParams rather than TargetField.
						var outcome = new RequiredFieldOutcomeSpec { TargetFieldWriterParams = targetField };
						RuleUtil.InitializeOutcomeName( outcome, string.Format( "RequiredField_{0}", targetField.TableFieldName ) );
						return outcome;
					}

					break;
				}

				case OutcomeType.SendEmail:
				{
					var outcome = new SendEmailOutcomeSpec {EmailSource = new LiteralValueIdentifier()};
					RuleUtil.InitializeOutcomeName( outcome, "SendEmail" );
					return outcome;
				}

				case OutcomeType.SetValue:
				{
					if ( targetField != null )
					{
						var outcome = new SetValueOutcomeSpec { TargetField = targetField, SourceDataIdentifier = new LiteralValueIdentifier() };
						RuleUtil.InitializeOutcomeName( outcome, string.Format( "SetValue_{0}", targetField.TableFieldName ) );
						return outcome;
					}

					break;
				}

				case OutcomeType.AddToValue:
				{
					if ( targetField != null )
					{
						var outcome = new AddToValueOutcomeSpec
						{
							TargetField            = targetField,
							SourceDataIdentifier   = new LiteralValueIdentifier()
						};
						RuleUtil.InitializeOutcomeName( outcome, string.Format( "AddToValue_{0}", targetField.TableFieldName ) );
						return outcome;
					}

					break;
				}

				// The template name comes from one of two pickers, chosen by the runtime document
				// management type: a template-name picker for one type, and a table picker
				// preselected to a fixed table name for the others. If no name comes back, the
				// case breaks and the outcome already created is discarded.
				case OutcomeType.SetDocumentFields:
				{
					var outcome = new SetDocumentFieldsOutcomeSpec();

					string templateName = string.Empty;

					if ( RuntimeSettings.DocumentManagementSettings.DocumentManagementType == DocumentManagementType.Laserfiche )
					{
						var laserficheDialog = new LaserficheTemplateNamePicker( "General" );

						if ( laserficheDialog.ShowDialog( ) == DialogResult.OK )
						{
							templateName = laserficheDialog.TemplateName;
						}
					}
					else
					{
						var dialog = new TableFieldPicker {Text = "Documents Table", TableName = "GNDocuments"};

						if ( dialog.ShowDialog( ) == DialogResult.OK )
						{
							templateName = dialog.TableName;
						}
					}

					if ( !string.IsNullOrEmpty( templateName ) )
					{
						RuleUtil.InitializeOutcomeName( outcome, string.Format( "SetDocumentFields_{0}", templateName ) );
						outcome.TemplateName = templateName;
						return outcome;
					}

					break;
				}

				case OutcomeType.CreateAppointment:
				{
					var outcome = new CreateAppointmentOutcomeSpec();
					RuleUtil.InitializeOutcomeName( outcome, "CreateAppointment" );
					return outcome;
				}

				case OutcomeType.AttributeFieldGroup:
				{
					if ( !string.IsNullOrEmpty( table ) )
					{
						var outcome = new AttributeFieldGroupOutcomeSpec {TableName = table};
						RuleUtil.InitializeOutcomeName( outcome, string.Format( "AttributeFieldGroup_{0}", table ) );
						return outcome;
					}

					break;
				}

				case OutcomeType.WebNavigation:
				{
					var outcome = new WebNavigationOutcomeSpec();
					RuleUtil.InitializeOutcomeName( outcome, "WebNavigation" );
					return outcome;
				}
				
				case OutcomeType.Expression:
				{
					var outcome = new ExpressionOutcomeSpec();
					return InitializeExpressionOutcome( outcome );
				}

				case OutcomeType.EstablishContext:
				{
					var outcome = new EstablishContextOutcomeSpec();
					return InitializeExpressionOutcome( outcome );
				}
			}

			return null;
		}

		/// <summary>
		/// Serves both MakeReadOnly and MakeWritable. The enum name, such as "MakeWritable", is the
		/// base name, and the target starts as an empty TableFieldSpec for the user to fill in
		/// later.
		/// </summary>
		private RuleOutcomeSpec CreateReadOnlyOutcome(OutcomeType type)
		{
			var outcome = new ReadOnlyOutcome( type )
				{
					TargetFieldWriterParams = new TableFieldSpec( ),
				};
			RuleUtil.InitializeOutcomeName( outcome, string.Format( "{0}", type ) );
			return outcome;
		}

		/// <summary>
		/// Builds the debugger window once per process. The panel's null check guards the whole
		/// setup, so later breakpoints reuse the panel, the form and the data context panel. The
		/// form is docked to fill and placed inside the panel as the left-hand side, with the
		/// context panel on the right.
		/// </summary>
		private void InitRulesEngineDebuggerForm()
		{
			if ( debuggerPanel == null )
			{
				debuggerPanel = new RulesDebuggerPanel();

				if (debuggerForm == null)
					debuggerForm = new RuleDebuggerForm(this, debuggerPanel.OnCloseClick);

				DataContextPanel contextPanel = new DataContextPanel( PrivaLiaAppClient.AppClientDataController, PrivaLiaAppClient.UserPrefsController, true ) { Dock = DockStyle.Fill};

				// Add the right side Data Panel
				debuggerPanel.AddContextPanel( contextPanel );

				// Sizing and location is set in ctor (must be set to quiet down the Designer)
				debuggerForm.Dock = DockStyle.Fill;
			
				// Add the left side Data View debugger Panel
				debuggerPanel.AddDebuggerPanel(debuggerForm);
			}
		}

		/// <summary>
		/// Blocks until the user closes the debugger, then saves its position and size into the
		/// static fields that HandleBreakpointHit applies on the next breakpoint.
		/// </summary>
		private static void ShowRulesEngineDebuggerForm( )
		{
			// Show the completed debugger.
			debuggerPanel.ShowDialog( );

			//save the debugger info for later loads
			debuggerWindowLocation = debuggerPanel.Location;
			debuggerWindowSize     = debuggerPanel.Size;
		}

		/// <summary>
		/// Subscribed to the engine's StatusMessageEvent in InitializeRulesEngine. It forwards each
		/// message to the main form's status bar.
		/// </summary>
		void OnShowMessageInStatusbar(string statusMsg)
		{
			PrivaLiaAppClient.MainForm.ShowMessageInStatusbar(statusMsg);
		}
	}
}
