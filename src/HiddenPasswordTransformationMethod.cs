/*
 * Masks text shown in a view through PasswordCharSequence, with one transformation per kind of
 * field. Each subclass only changes the two numbers it passes along, and the phone and email
 * variants pass the same pair, 2 and -4.
 */
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Java.Lang;
using PasswordTransformationMethod = Android.Text.Method.PasswordTransformationMethod;

namespace DoorAndroid
{
	class HiddenPasswordTransformationMethod : PasswordTransformationMethod
	{
		public override ICharSequence GetTransformationFormatted (ICharSequence source, View view)
		{
			// Passes 2 and 0, while every subclass passes a negative second value. Each subclass
			// overrides this method instead of calling it.
			return new PasswordCharSequence (source, 2, 0);
		}
	}

	class HiddenPhoneTransformationMethod : HiddenPasswordTransformationMethod
	{
		public override ICharSequence GetTransformationFormatted (ICharSequence source, View view)
		{
			return new PasswordCharSequence (source, 2, -4);
		}
	}

	class HiddenEmailTransformationMethod : HiddenPasswordTransformationMethod
	{
		public override ICharSequence GetTransformationFormatted (ICharSequence source, View view)
		{
			return new PasswordCharSequence (source, 2, -4);
		}
	}

	class HiddenNameTransformationMethod : HiddenPasswordTransformationMethod
	{
		public override ICharSequence GetTransformationFormatted (ICharSequence source, View view)
		{
			return new PasswordCharSequence (source, 2, -2);
		}

	}

	class HiddenIdTransformationMethod : HiddenPasswordTransformationMethod
	{
		public override ICharSequence GetTransformationFormatted (ICharSequence source, View view)
		{
			return new PasswordCharSequence (source, 3, -3);
		}
	}
}
