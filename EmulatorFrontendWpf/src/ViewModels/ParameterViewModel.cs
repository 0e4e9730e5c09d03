/*
 * ParameterViewModel holds one command parameter from the Z-Wave definitions for editing. The
 * constructor keeps the definition objects and the edit type. Name, Text and Bits read through to
 * the parameter and fall back when it is null. Value is a byte array that notifies bindings
 * whenever it is set.
 */
using System.Collections.Generic;
using EmulatorFrontendWpf.Models;
using Utils.UI;
using Zats.Services;
using ZWave.Xml.Application;

namespace EmulatorFrontendWpf.ViewModels
{
    /// <summary>
    /// One parameter of a command from the Z-Wave definitions, with the value it is edited with
    /// and its child parameters.
    /// </summary>
    public class ParameterViewModel : EntityBase
    {
        private byte[] value;

        public Param ZWaveParam { get; }
        public ISubscribeCollectionFactory CollectionFactory { get; }
        public ZWaveDefinition ZWaveDefinition { get; }
        public EditType EditType { get; }
        /// <summary>
        /// Starts empty; this class itself never adds children.
        /// </summary>
        public List<ParameterViewModel> Parameters { get; } = new List<ParameterViewModel>();
        public string UiId { get; set; }

        public string Name => ZWaveParam?.Name;
        /// <summary>
        /// Falls back to the parameter name when the text is null or empty.
        /// </summary>
        public string Text => string.IsNullOrEmpty(ZWaveParam?.Text) ? ZWaveParam?.Name : ZWaveParam.Text;
        /// <summary>
        /// Gives 8 bits when there is no parameter.
        /// </summary>
        public int Bits => ZWaveParam?.Bits ?? 8;

        public byte[] Value
        {
            get => value;
            set
            {
                // The setter notifies on every assignment, even when the same array is assigned
                // again.
                this.value = value;
                Notify(nameof(Value));
            }
        }

        public ParameterViewModel(CommandClassModel commandClassModel, Param param, EntityBase parent,
            ISubscribeCollectionFactory collectionFactory, ZWaveDefinition zwaveDefinition, EditType editType)
        {
            ZWaveParam = param;
            CollectionFactory = collectionFactory;
            ZWaveDefinition = zwaveDefinition;
            EditType = editType;
        }
    }
}
