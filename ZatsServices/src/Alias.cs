using System;

namespace Zats.Services
{
    /// <summary>Represents an addressing Alias for a distributed set.</summary>
    public struct Alias
    {
        /// <summary>Gets the Alias value.</summary>
        /// <value>The value.</value>
        public int Value { get; private set; }

        /// <summary>Gets the Node End point Id. Defaults to 0 (Root device).</summary>
        /// <value>The End point id.</value>
        public byte EndPointId { get; private set; }

        /// <summary>Gets a value indicating whether this Alias is a bit address. Defaults to false.</summary>
        /// <value><c>true</c> if the alias is a bit address; otherwise, <c>false</c>.</value>
        public bool IsBitAddress { get; private set; }

        /// <summary>Gets some text representing the Alias human-readable value.</summary>
        /// <value>The human-readable text.</value>
        internal string Text { get; }

        /// <summary>Initializes a new instance of the <see cref="Alias"/> struct.</summary>
        /// <param name="value">The Alias value.</param>
        public Alias(int value)
            : this(value, 0, false, null)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Alias"/> struct.</summary>
        /// <param name="value">The Alias value.</param>
        /// <param name="text">Some text representing the Alias human-readable value.</param>
        public Alias(int value, string text)
            : this(value, 0, false, text)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Alias"/> struct.</summary>
        /// <param name="value">The Alias value.</param>
        /// <param name="endPointId">The device End point id.</param>
        /// <param name="isBitAddress">Specifies whether the alias belongs to a bit address.</param>
        /// <param name="text">Some text representing the Alias human-readable value.</param>
        private Alias(int value, Byte endPointId, bool isBitAddress, string text)
        {
            // Only this constructor assigns the properties; the public ones always pass endpoint 0
            // and no bit-address flag, so only EndPoint can change them.
            Value = value;
            EndPointId = endPointId;
            Text = text;
            IsBitAddress = isBitAddress;
        }

        /// <summary>Sets the device End point id.</summary>
        /// <param name="endPointId">The device End point id.</param>
        /// <returns>The modified <see cref="Alias"/> instance.</returns>
        public Alias EndPoint(Byte endPointId)
            => new Alias(Value, endPointId, false, Text);

        /// <summary>Sets the device End point id and a bit address flag.</summary>
        /// <param name="endPointId">The device End point id.</param>
        /// <param name="isBitAddress">Specifies whether the alias belongs to a bit address.</param>
        /// <returns>The modified <see cref="Alias"/> instance.</returns>
        public Alias EndPoint(Byte endPointId, bool isBitAddress)
            => new Alias(Value, endPointId, isBitAddress, Text);

        /// <summary>Returns a  <see cref="System.String"/> that represents this instance.</summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
            => string.IsNullOrEmpty(Text) ? Value.ToString() : Utils.Tools.FormatStr(" [module{0}: {1}] ", Value, Text);

        /// <summary>Forces casting of an <see cref="Alias"/> to a string type.</summary>
        /// <param name="alias">The <see cref="Alias"/> instance that has to be casted to a string.</param>
        /// <returns>The string representation of the <see cref="Alias"/> instance.</returns>
        public static implicit operator string(Alias alias)
            => alias.ToString();
    }
}
