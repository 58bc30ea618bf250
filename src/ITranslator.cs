using System;

using XLRViewer;

namespace XLRViewer {

	/// <summary>
	/// Culture-specific implementation for formatting and localization.
	/// </summary>
	public interface ITranslator {

		/// <summary>
		/// Gets the culture name.
		/// </summary>
		/// <value>The culture name.</value>
		string CultureName { get; }

		/// <summary>
		/// Format the specified value into a culture-specific string.
		/// </summary>
		/// <param name="formatName">Name of the format.</param>
		/// <param name="args">The values to format into the string.</param>
		/// <returns>A culture-specific string representation of the value.</returns>
		string Format(string formatName, params object[] args);

		/// <summary>
		/// Format the specified date and time into a culture-specific string.
		/// </summary>
		/// <param name="dateTime">The date and time.</param>
		/// <returns>A culture-specific string representation of the date and time.</returns>
		string Format(DateTime dateTime);

        /// <summary>
        /// Each quantity kind has its own formatter so that its precision can be set separately.
        /// </summary>
        string FormatMass(double mass);

        string FormatVolume(double volume);

        /// <summary>
        /// Gas volume is formatted apart from FormatVolume and has its own decimal-place count.
        /// </summary>
        string FormatGasVolume(double volume);

		/// <summary>
		/// Neither FormatVolumeRate nor FormatMassRate has a matching decimal-place property below.
		/// </summary>
		string FormatVolumeRate(double volume);

        string FormatMassRate(double mass);

        string FormatGainFactor(double gainFactor);

        string FormatShadowPrice(double shadowPrice);

		string FormatWeightFactor(double weightFactor);
		string FormatPercentage(double percent);


		/// <summary>
		/// Convert the specified (enum) value into a culture-specific string.
		/// </summary>
		/// <param name="stateValue">The enum value.</param>
		/// <returns>A culture-specific string representation of the enum value.</returns>
		string Localize(Enum stateValue);

		/// <summary>
		/// Localizes the specified resource name.
		/// </summary>
		/// <param name="resourceName">Name of the resource to localize.</param>
		/// <returns>A culture-specific string representation of the resource.</returns>
		string Localize(string resourceName);

        /// <summary>
        /// Gets the formatted string for a DateTime value.
        /// </summary>
        /// <param name="value">The DateTime to Format.</param>
        string FormatDateTime(DateTime value);

        /// <summary>
        /// These give the precision for each quantity kind without formatting a value. Percentages
        /// have none.
        /// </summary>
        int MassDecimalPlaces { get; }

        int VolumeDecimalPlaces { get; }

        int GasVolumeDecimalPlaces { get; }

        int GainFactorDecimalPlaces { get; }

        int ShadowPriceDecimalPlaces { get; }

        int WeightFactorDecimalPlaces { get; }

	}
}
