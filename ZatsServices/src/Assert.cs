using System;

namespace Zats.Services
{
    public static class Assert
    {
        /// <summary>Checks whether the given condition is true.</summary>
        /// <param name="condition">A condition to check.</param>
        /// <param name="message">Describes the condition being checked more verbosely.Use string formatting when the rest of params is specified (see <see cref="String.Format"/> method).</param>
        /// <param name="args">The parameters to format the message with.</param>
        public static void IsTrue(bool condition, string message, params object[] args)
        {
            // Passing null args from the shorter overloads relies on AssertionException.Throw
            // accepting them.
            if (!condition)
                AssertionException.Throw(message, args);
        }

        /// <summary>Checks whether the given condition is true.</summary>
        /// <param name="condition">A condition to check.</param>
        /// <param name="message">Describes the condition being checked more verbosely.</param>
        public static void IsTrue(bool condition, string message) =>
            IsTrue(condition, message, null);

        /// <summary>Checks whether the given condition is true.</summary>
        /// <param name="condition">A condition to check.</param>
        public static void IsTrue(bool condition) =>
            IsTrue(condition, string.Empty, null);

        /// <summary>Checks whether the given condition is false.</summary>
        /// <param name="condition">A condition to check.</param>
        /// <param name="message">Describes the condition being checked more verbosely.Use string formatting when the rest of params is specified (see <see cref="String.Format"/> method).</param>
        /// <param name="args">The parameters to format the message with.</param>
        public static void IsFalse(bool condition, string message, params object[] args)
        {
            if (condition)
                AssertionException.Throw(message, args);
        }

        /// <summary>Checks whether the given condition is false.</summary>
        /// <param name="condition">A condition to check.</param>
        /// <param name="message">Describes the condition being checked more verbosely.</param>
        public static void IsFalse(bool condition, string message) =>
            IsFalse(condition, message, null);

        /// <summary>Checks whether the given condition is false.</summary>
        /// <param name="condition">A condition to check.</param>
        public static void IsFalse(bool condition) =>
            IsFalse(condition, string.Empty, null);

        /// <summary>Checks whether the given decimals are equal.</summary>
        /// <param name="expected">An expected result.</param>
        /// <param name="actual">An actual result.</param>
        /// <param name="message">A message to output to a developer. May be a formatted string.</param>
        /// <param name="args">The parameters to format the message with.</param>
        public static void AreEqual(decimal expected, decimal actual, string message, params object[] args)
        {
            // The received and expected values are placed in front of the message; args format
            // only the message part.
            if (actual != expected)
                AssertionException.Throw($"expected: '{expected}', but received '{actual}'; {message}", args);
        }

        /// <summary>Checks whether the given decimals are equal.</summary>
        /// <param name="expected">An expected result.</param>
        /// <param name="actual">An actual result.</param>
        /// <param name="message">A message to output to a developer. May be a formatted string.</param>
        public static void AreEqual(decimal expected, decimal actual, string message)
            => AreEqual(expected, actual, message, null);

        /// <summary>Checks whether the given decimals are equal.</summary>
        /// <param name="expected">An expected result.</param>
        /// <param name="actual">An actual result.</param>
        public static void AreEqual(decimal expected, decimal actual)
            => AreEqual(expected, actual, string.Empty, null);

        /// <summary>Checks whether the given integers are equal.</summary>
        /// <param name="expected">An expected result.</param>
        /// <param name="actual">An actual result.</param>
        /// <param name="message">A message to output to a developer. May be a formatted string.</param>
        /// <param name="args">The parameters to format the message with.</param>
        public static void AreEqual(int expected, int actual, string message, params object[] args)
        {
            if (actual != expected)
                AssertionException.Throw($"expected: '{expected}', but received '{actual}'; {message}", args);
        }

        /// <summary>Checks whether the given integers are equal.</summary>
        /// <param name="expected">An expected result.</param>
        /// <param name="actual">An actual result.</param>
        /// <param name="message">A message to output to a developer.</param>
        public static void AreEqual(int expected, int actual, string message)
            => AreEqual(expected, actual, message, null);

        /// <summary>Checks whether the given integers are equal.</summary>
        /// <param name="expected">An expected result.</param>
        /// <param name="actual">An actual result.</param>
        public static void AreEqual(int expected, int actual)
            => AreEqual(expected, actual, string.Empty, null);

        /// <summary>Checks whether the given longs are equal.</summary>
        /// <param name="expected">An expected result.</param>
        /// <param name="actual">An actual result.</param>
        /// <param name="message">A message to output to a developer. May be a formatted string.</param>
        /// <param name="args">The parameters to format the message with.</param>
        public static void AreEqual(long expected, long actual, string message, params object[] args)
        {
            if (actual != expected)
                AssertionException.Throw($"expected: '{expected}', but received '{actual}'; {message}", args);
        }

        /// <summary>Checks whether the given longs are equal.</summary>
        /// <param name="expected">An expected result.</param>
        /// <param name="actual">An actual result.</param>
        /// <param name="message">A message to output to a developer.</param>
        public static void AreEqual(long expected, long actual, string message)
            => AreEqual(expected, actual, message, null);

        /// <summary>Checks whether the given longs are equal.</summary>
        /// <param name="expected">An expected result.</param>
        /// <param name="actual">An actual result.</param>
        public static void AreEqual(long expected, long actual)
            => AreEqual(expected, actual, string.Empty, null);

        /// <summary>Checks whether the given objects are equal.</summary>
        /// <param name="expected">An expected result.</param>
        /// <param name="actual">An actual result.</param>
        /// <param name="message">A message to output to a developer. May be a formatted string.</param>
        /// <param name="args">The parameters to format the message with.</param>
        public static void AreEqual(object expected, object actual, string message, params object[] args)
        {
            // Two nulls count as equal, one null as unequal; otherwise the actual value's Equals
            // decides.
            if (((actual == null) && (expected != null)) || ((actual != null) && (expected == null)) || (((actual != null) && (expected != null)) && (!actual.Equals(expected))))
                AssertionException.Throw($"expected: '{expected}', but received '{actual}'; {message}", args);
        }

        /// <summary>Checks whether the given objects are equal.</summary>
        /// <param name="expected">An expected result.</param>
        /// <param name="actual">An actual result.</param>
        /// <param name="message">A message to output to a developer.</param>
        public static void AreEqual(object expected, object actual, string message)
            => AreEqual(expected, actual, message, null);

        /// <summary>Checks whether the given objects are equal.</summary>
        /// <param name="expected">An expected result.</param>
        /// <param name="actual">An actual result.</param>
        public static void AreEqual(object expected, object actual)
            => AreEqual(expected, actual, string.Empty, null);

        /// <summary>Checks whether the given unsigned integers are equal.</summary>
        /// <param name="expected">An expected result.</param>
        /// <param name="actual">An actual result.</param>
        /// <param name="message">A message to output to a developer. May be a formatted string.</param>
        /// <param name="args">The parameters to format the message with.</param>
        public static void AreEqual(uint expected, uint actual, string message, params object[] args)
        {
            if (actual != expected)
                AssertionException.Throw($"expected: '{expected}', but received '{actual}'; {message}", args);
        }

        /// <summary>Checks whether the given unsigned integers are equal.</summary>
        /// <param name="expected">An expected result.</param>
        /// <param name="actual">An actual result.</param>
        /// <param name="message">A message to output to a developer.</param>
        public static void AreEqual(uint expected, uint actual, string message)
            => AreEqual(expected, actual, message, null);

        /// <summary>Checks whether the given unsigned integers are equal.</summary>
        /// <param name="expected">An expected result.</param>
        /// <param name="actual">An actual result.</param>
        public static void AreEqual(uint expected, uint actual)
            => AreEqual(expected, actual, string.Empty, null);

        /// <summary>Checks whether the given unsigned longs are equal.</summary>
        /// <param name="expected">An expected result.</param>
        /// <param name="actual">An actual result.</param>
        /// <param name="message">A message to output to a developer. May be a formatted string.</param>
        /// <param name="args">The parameters to format the message with.</param>
        public static void AreEqual(ulong expected, ulong actual, string message, params object[] args)
        {
            if (actual != expected)
                AssertionException.Throw($"expected: '{expected}', but received '{actual}'; {message}", args);
        }

        /// <summary>Checks whether the given unsigned longs are equal.</summary>
        /// <param name="expected">An expected result.</param>
        /// <param name="actual">An actual result.</param>
        /// <param name="message">A message to output to a developer.</param>
        public static void AreEqual(ulong expected, ulong actual, string message)
            => AreEqual(expected, actual, message, null);

        /// <summary>Checks whether the given unsigned longs are equal.</summary>
        /// <param name="expected">An expected result.</param>
        /// <param name="actual">An actual result.</param>
        public static void AreEqual(ulong expected, ulong actual)
            => AreEqual(expected, actual, string.Empty, null);
    }
}
