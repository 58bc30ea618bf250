/*
 * Turns numbers, dates and resource keys into text for one culture chosen at creation. Create
 * checks its arguments, and the private constructor then builds the culture, the resource lookup
 * and one "N" format string per quantity kind. Each Format method is then a single ToString with
 * its format and culture.
 */
using System;
using System.Globalization;
using System.Resources;

namespace XLRViewer {
	public class Translator : ITranslator {
		private readonly CultureInfo cultureInfo;
		private readonly ResourceManager resourceManager;
		private readonly int massDecimalPlaces;
		private readonly int volumeDecimalPlaces;
		private readonly int gasVolumeDecimalPlaces;
		private readonly string massFormat;
		private readonly string volumeFormat;
		private readonly string gasVolumeFormat;
		private readonly string gainFactorFormat;
		private readonly string shadowPriceFormat;
		private readonly string weightFactorFormat;
		private readonly string percentFormat;

		/// <summary>
		/// The only way to get an instance, since the constructor is private; it rejects a null or
		/// empty culture name and any negative decimal count.
		/// </summary>
		public static ITranslator Create(
			string cultureName,
			int volumeDecimalPlaces, int gasVolumeDecimalPlaces, int massDecimalPlaces) {
			if (string.IsNullOrEmpty(cultureName)) throw new ArgumentOutOfRangeException("cultureName");
			if (volumeDecimalPlaces < 0) throw new ArgumentOutOfRangeException("volumeDecimalPlaces");
			if (gasVolumeDecimalPlaces < 0) throw new ArgumentOutOfRangeException("gasVolumeDecimalPlaces");
			if (massDecimalPlaces < 0) throw new ArgumentOutOfRangeException("massDecimalPlaces");

			return new Translator(cultureName, volumeDecimalPlaces, gasVolumeDecimalPlaces, massDecimalPlaces);
		}

		/// <summary>
		/// Fixed at three decimals; unlike volume, gas volume and mass, callers cannot change
		/// these.
		/// </summary>
		private readonly int gainFactorDecimalPlaces = 3;
		private readonly int shadowPriceDecimalPlaces = 3;
		private readonly int weightFactorDecimalPlaces = 3;

		private Translator(string cultureName,
			int volumeDecimalPlaces, int gasVolumeDecimalPlaces, int massDecimalPlaces) {

			// new CultureInfo throws for a name the platform does not recognise, so Create can
			// still fail after its own checks.
			cultureInfo = new CultureInfo(cultureName);
			resourceManager = new ResourceManager("XLRViewer.Properties.Resources", typeof(Translator).Assembly);	

			this.volumeDecimalPlaces = volumeDecimalPlaces;
			// "N" adds group separators and the given decimals: with 2 places, 1234.5 becomes
			// "1,234.50" in en-US.
			volumeFormat = string.Format("N{0}", volumeDecimalPlaces);
			this.gasVolumeDecimalPlaces = gasVolumeDecimalPlaces;
			gasVolumeFormat = string.Format("N{0}", gasVolumeDecimalPlaces);
			this.massDecimalPlaces = massDecimalPlaces;
			massFormat = string.Format("N{0}", massDecimalPlaces);

            gainFactorFormat = string.Format("N{0}", gainFactorDecimalPlaces);
            shadowPriceFormat = string.Format("N{0}", shadowPriceDecimalPlaces);
            weightFactorFormat = string.Format("N{0}", weightFactorDecimalPlaces);
            // Uses "N2", not "P", so 12.5 prints as "12.50", with no scaling by 100 and no percent
            // sign.
            percentFormat = string.Format("N{0}", 2);
		}

        public string CultureName
        {
            get
            {
                return this.cultureInfo.Name;
            }
        }

        public string Format(string formatName, params object[] args)
        {
            // The format string is the localized resource named formatName; if that resource is
            // missing, GetString returns null and string.Format throws ArgumentNullException.
            return string.Format(cultureInfo, Localize(formatName), args);
        }

        /// <summary>
        /// "G" gives the short date plus the long time, while FormatDateTime below uses "D" for the
        /// long date only.
        /// </summary>
        public string Format(System.DateTime dateTime)
        {
            // Formatted in cultureInfo, like every other value here.
            return dateTime.ToString("G", this.cultureInfo);
        }

        public string FormatMass(double mass) {
			return mass.ToString(massFormat, this.cultureInfo);
		}

		public string FormatVolume(double volume) {
			return volume.ToString(volumeFormat, this.cultureInfo);
		}

		public string FormatGasVolume(double volume) {
			return volume.ToString(gasVolumeFormat, this.cultureInfo);
		}

		/// <summary>
		/// Rates reuse the volume and mass formats, so a rate shows as many decimals as its
		/// quantity.
		/// </summary>
		public string FormatVolumeRate(double volume) {
			return volume.ToString(volumeFormat, this.cultureInfo);
		}

		public string FormatMassRate(double mass) {
			return mass.ToString(massFormat, this.cultureInfo);
		}

		public string FormatGainFactor(double gainFactor) {
			return gainFactor.ToString(gainFactorFormat, this.cultureInfo);
		}

		public string FormatShadowPrice(double shadowPrice) {
			return shadowPrice.ToString(shadowPriceFormat, this.cultureInfo);
		}

		public string FormatWeightFactor(double weightFactor) {
			return weightFactor.ToString(weightFactorFormat, this.cultureInfo);
		}

		public string FormatPercentage(double percent) {
			return percent.ToString(percentFormat, this.cultureInfo);
		}

		/// <summary>
		/// The enum member's name is the resource key; a value with no named member yields its
		/// number as the key.
		/// </summary>
		public string Localize(Enum stateValue) {
			return Localize(stateValue.ToString());
		}

		/// <summary>
		/// Returns null when no resource has this name.
		/// </summary>
		public string Localize(string resourceName) {
			return resourceManager.GetString(resourceName, cultureInfo);
		}

		public int MassDecimalPlaces {
			get { return massDecimalPlaces; }
		}

		public int VolumeDecimalPlaces {
			get { return volumeDecimalPlaces; }
		}

		public int GasVolumeDecimalPlaces {
			get { return gasVolumeDecimalPlaces; }
		}

		public int GainFactorDecimalPlaces {
			get { return gainFactorDecimalPlaces; }
		}

		public int ShadowPriceDecimalPlaces {
			get { return shadowPriceDecimalPlaces; }
		}

		public int WeightFactorDecimalPlaces {
			get { return weightFactorDecimalPlaces; }
		}

		public string FormatDateTime(DateTime value)
        {
			return value.ToString("D", this.cultureInfo);
		}
	}
}
