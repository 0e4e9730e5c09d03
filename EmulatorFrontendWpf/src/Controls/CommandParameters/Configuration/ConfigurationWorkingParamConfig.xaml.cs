/*
 * Edits one configuration parameter (number, size, value, minimum, maximum and default) for a
 * parent ConfigurationConfig panel. The configured parameter held by the parent is cloned into a
 * working copy that the controls edit, and Add or Apply copy it back. The number box binds
 * straight to the working copy, with a rule that rejects numbers outside 1 to 65535 or already
 * used by other parameters. The four value boxes bind to hex-string properties on this control
 * whose byte length follows the chosen size. Changing the size rebinds them with a matching length
 * rule and rewrites each value at the new length.
 */
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using EmulatorFrontendWpf.Utils.ControlUtils.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Zats.Services;
using Zats.Services.CommandClassesImpl;

namespace EmulatorFrontendWpf.Controls.CommandParameters.Configuration
{
	/// <summary>
	/// Interaction logic for ConfigurationParamConfig.xaml
	/// </summary>
	public partial class ConfigurationParamConfig : NestedControlBase, INestedControlWithButtons
	{
		public override ConfigurationConfig ParentControl => (ConfigurationConfig)base.ParentControl;

		public NestedControlDefaultButtons DefaultButtons => Buttons;

		#region Properties

		/// <summary>
		/// Numbers used by other parameters, fed to the number rule in AdjustNumberBinding.
		/// </summary>
		private List<uint> BlockedParameterNumbers
		{
			get;
			set;
		} = new List<uint>();

		public Dictionary<TextBox, string> HexTextBoxes { get; set; } = new Dictionary<TextBox, string>();

		/// <summary>
		/// Backing field for SizeBasedHexArrayLength.
		/// </summary>
		public int sizeBasedHexArrayLength = 1;

		public ConfigurationParam ConfiguredParameter { 
			get => (ConfigurationParam)ConfiguredNestedInstance; 
			set 
			{
				ConfiguredNestedInstance = value;
				WorkingParameter = ConfiguredParameter;
			}
		}
		public ConfigurationParam WorkingParameter {
			get => (ConfigurationParam)WorkingNestedInstance;
			set
			{
				WorkingNestedInstance = value.Clone();
				AdjustNumberBinding();
				GenerateParameterControls();
				RefreshBindings();
			}
		}

		public int SizeBasedHexArrayLength
		{
			get => sizeBasedHexArrayLength;
			set
			{
				// Rebinding first gives each hex box a rule of the new length; each
				// self-assignment then reads the value at the new length and writes it back, so
				// the stored int is re-encoded to the size-adjusted array.
				sizeBasedHexArrayLength = value;
				SetVariableTypeBindings();
				ValueStr = ValueStr;
				MinValueStr = MinValueStr;
				MaxValueStr = MaxValueStr;
				DefaultValueStr = DefaultValueStr;
			}
		}

		public static IEnumerable<NestedControlUtils.ByteSizes> ByteSizes => Enum.GetValues(typeof(NestedControlUtils.ByteSizes)).Cast<NestedControlUtils.ByteSizes>();

		public string ValueStr
		{
			get
			{
				// The int becomes its four BitConverter bytes, which are cut or padded to
				// SizeBasedHexArrayLength before being formatted as a hex array; with no working
				// parameter, zero is shown.
				int value = WorkingParameter?.Value ?? 0;
				return NestedControlUtils.ObjToString(NestedControlUtils.SizeAdjustedByteArray(SizeBasedHexArrayLength, BitConverter.GetBytes(value)), InputType.HexArray);
			}
			set
			{
				if (WorkingParameter != null)
				{
					// An empty box is stored as an empty byte array instead of being parsed, and
					// the bytes are turned back into an int using the same length as the getter.
					var byteval = string.IsNullOrEmpty(value) ? new byte[0] : NestedControlUtils.CastObject<byte[]>(value);
					
					WorkingParameter.Value = NestedControlUtils.IntFromSizeAdjustedByteArray(SizeBasedHexArrayLength, byteval);
				}
			}
		}

		/// <summary>
		/// MinValueStr, MaxValueStr and DefaultValueStr repeat ValueStr's conversion for their own
		/// field of the working parameter.
		/// </summary>
		public string MinValueStr
		{
			get
			{
				int value = WorkingParameter?.MinValue ?? 0;
				return NestedControlUtils.ObjToString(NestedControlUtils.SizeAdjustedByteArray(SizeBasedHexArrayLength, BitConverter.GetBytes(value)), InputType.HexArray);
			}
			set
			{
				if (WorkingParameter != null)
				{
					var byteval = string.IsNullOrEmpty(value) ? new byte[0] : NestedControlUtils.CastObject<byte[]>(value);

					WorkingParameter.MinValue = NestedControlUtils.IntFromSizeAdjustedByteArray(SizeBasedHexArrayLength, byteval);
				}
			}
		}

		public string MaxValueStr
		{
			get
			{
				int value = WorkingParameter?.MaxValue ?? 0;
				return NestedControlUtils.ObjToString(NestedControlUtils.SizeAdjustedByteArray(SizeBasedHexArrayLength, BitConverter.GetBytes(value)), InputType.HexArray);
			}
			set
			{
				if (WorkingParameter != null)
				{
					var byteval = string.IsNullOrEmpty(value) ? new byte[0] : NestedControlUtils.CastObject<byte[]>(value);

					WorkingParameter.MaxValue = NestedControlUtils.IntFromSizeAdjustedByteArray(SizeBasedHexArrayLength, byteval);
				}
			}
		}

		public string DefaultValueStr
		{
			get
			{
				int value = WorkingParameter?.DefaultValue ?? 0;
				return NestedControlUtils.ObjToString(NestedControlUtils.SizeAdjustedByteArray(SizeBasedHexArrayLength, BitConverter.GetBytes(value)), InputType.HexArray);
			}
			set
			{
				if (WorkingParameter != null)
				{
					var byteval = string.IsNullOrEmpty(value) ? new byte[0] : NestedControlUtils.CastObject<byte[]>(value);

					WorkingParameter.DefaultValue = NestedControlUtils.IntFromSizeAdjustedByteArray(SizeBasedHexArrayLength, byteval);
				}
			}
		}

		/// <summary>
		/// Fields introduced in later versions of the command class are collapsed when the model's
		/// version is lower, and all of them are hidden when there is no model.
		/// </summary>
		public Visibility V2plusVisibility
		{
			get
			{
				return (CommandClassModel == null || CommandClassModel.Version < 2) ? Visibility.Collapsed : Visibility.Visible;
			}
		}
		public Visibility V3plusVisibility
		{
			get
			{
				return (CommandClassModel == null || CommandClassModel.Version < 3) ? Visibility.Collapsed : Visibility.Visible;
			}
		}
		public Visibility V4plusVisibility
		{
			get
			{
				return (CommandClassModel == null || CommandClassModel.Version < 4) ? Visibility.Collapsed : Visibility.Visible;
			}
		}
		#endregion

		public ConfigurationParamConfig() : base()
		{
			InitializeComponent();

			DefaultButtons.ParentControl = this;

			// Each input is registered under the name of the property it edits, for the base
			// class's input validation.
			ValidatedInputs.Add("Number", parameterNumber);
			ValidatedInputs.Add("Value", parameterValue);
			ValidatedInputs.Add("MinValue", parameterMinValue);
			ValidatedInputs.Add("MaxValue", parameterMaxValue);
			ValidatedInputs.Add("DefaultValue", parameterDefaultValue);

			DataboundControlProperties.Add("WorkingParameter");
			DataboundControlProperties.Add("ValueStr");
			DataboundControlProperties.Add("MinValueStr");
			DataboundControlProperties.Add("MaxValueStr");
			DataboundControlProperties.Add("DefaultValueStr");

			DataboundControlProperties.Add("V2plusVisibility");
			DataboundControlProperties.Add("V3plusVisibility");
			DataboundControlProperties.Add("V4plusVisibility");

			// SetVariableTypeBindings walks this map to rebind all four hex boxes when the size
			// changes.
			HexTextBoxes.Add(parameterValue, "ValueStr");
			HexTextBoxes.Add(parameterMinValue, "MinValueStr");
			HexTextBoxes.Add(parameterMaxValue, "MaxValueStr");
			HexTextBoxes.Add(parameterDefaultValue, "DefaultValueStr");
		}

		public void SetParameter(ConfigurationParam configuredParameter, List<uint> usedParameterNumbers)
		{
			AddMode = false;

			BlockedParameterNumbers = usedParameterNumbers;
			// This removes the number from the caller's own list, so keeping the current number is
			// not reported as a duplicate; it must run before ConfiguredParameter is set, because
			// that setter builds the number rule from this list.
			BlockedParameterNumbers.RemoveAll(number => number == configuredParameter.Number);

			ConfiguredParameter = configuredParameter;

			// The size list is synced to the parameter; SizeBasedHexArrayLength, which governs the
			// hex boxes, is set from that list in SizeSelected.
			AvailableSizesList.SelectedValue = (NestedControlUtils.ByteSizes)WorkingParameter.Size;
		}

		public void InitializeNewParameter(int newId, List<uint> usedParameterNumbers)
		{
			AddMode = true;
			BlockedParameterNumbers = usedParameterNumbers;
			ConfiguredParameter = new ConfigurationParam((uint)newId, 1, 0, 0, 0, 0);
			AvailableSizesList.SelectedValue = (NestedControlUtils.ByteSizes)WorkingParameter.Size;
		}

		public void Add_Click(object sender, RoutedEventArgs e)
		{
			if (InputValidationWithToolTip((Button)sender))
			{
				AddInstance();
			}
		}

		public void Apply_Click(object sender, RoutedEventArgs e)
		{
			if (InputValidationWithToolTip((Button)sender))
			{
				ApplyInstance();
			}
		}

		public void Delete_Click(object sender, RoutedEventArgs e)
		{
			if (ConfirmDeletion("Configuration Parameter"))
			{
				ParentControl.RemoveParameter(ConfiguredParameter);
			}
		}

		public void Cancel_Click(object sender, RoutedEventArgs e)
		{
			if (AddMode)
			{
				DiscardChanges = true;
				ParentControl.ResetItemSelection(InstanceType);
			}
			else
			{
				WorkingParameter = ConfiguredParameter;
				// Reloading the clone leaves the size list as it was, so it is reselected to match
				// the restored size.
				AvailableSizesList.SelectedValue = (NestedControlUtils.ByteSizes)WorkingParameter.Size;
			}
		}

		private void SizeSelected(object sender, EventArgs e)
		{
			WorkingParameter.Size = (byte)AvailableSizesList.SelectedItem;
			// Setting the length after Size rebinds the hex boxes and re-encodes all four values
			// at the new size.
			SizeBasedHexArrayLength = WorkingParameter.Size;
		}

		private void SetVariableTypeBindings()
		{
			foreach(var item in HexTextBoxes)
			{
				AdjustHexArrayBinding(item.Key, item.Value, SizeBasedHexArrayLength);
			}
		}

		private void AdjustNumberBinding()
		{
			// Accepts 1 to 65535 except blocked numbers; the rule is rebuilt on each new clone
			// because the binding source is the current WorkingParameter.
			ValidationRule rule = new IntegerRangeBlacklistRule(1, UInt16.MaxValue, BlockedParameterNumbers.ConvertAll(x => (int)x), "Number", "Parameter")
			{
				ValidatesOnTargetUpdated = true
			};
			Binding binding = new Binding()
			{
				Mode = BindingMode.TwoWay,
				Source = WorkingParameter,
				Path = new PropertyPath("Number"),
				UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
				ValidatesOnDataErrors = true
			};
			binding.ValidationRules.Add(rule);
			parameterNumber.SetBinding(TextBox.TextProperty, binding);
			// Validating right away flags a bad loaded number without waiting for the user to
			// type.
			BindingOperations.GetBindingExpression(parameterNumber, TextBox.TextProperty).ValidateWithoutUpdate();
		}

		private void AdjustHexArrayBinding(TextBox textBox, string propertyName, int length)
		{
			// The rule limits input to a hex array of the given length, and the binding source is
			// this control's string property, not the parameter.
			ValidationRule rule = new HexArrayRule(length) { ValidatesOnTargetUpdated = true };
			Binding binding = new Binding()
			{
				Mode = BindingMode.TwoWay,
				Source = this,
				Path = new PropertyPath(propertyName),
				UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
				ValidatesOnDataErrors = true
			};
			binding.ValidationRules.Add(rule);
			textBox.SetBinding(TextBox.TextProperty, binding);
			BindingOperations.GetBindingExpression(textBox, TextBox.TextProperty).ValidateWithoutUpdate();
		}

		private void GenerateParameterControls()
		{
			ParameterConfigParams.Children.Clear();
			ParameterConfigParams.Children.Insert(0, new GenericParameterList<ConfigurationParam> (WorkingParameter, CommandClassModel, Mode));
			GenericParameters = (IParameterList)ParameterConfigParams.Children[0];
		}

		protected override void AddInstance(bool switchToInstance = true)
		{
			// The configured object is updated in place and AddMode cleared before the parent
			// receives it, so a later Cancel reloads it rather than discarding it.
			ObjectCopier.CopyProperties(WorkingParameter, ConfiguredParameter);
			AddMode = false;
			ParentControl.AddParameter(ConfiguredParameter, switchToInstance);
		}

		protected override void ApplyInstance()
		{
			ObjectCopier.CopyProperties(WorkingParameter, ConfiguredParameter);
			ParentControl.UpdateParameter();
		}
	}
}
