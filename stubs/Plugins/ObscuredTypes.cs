// Stands in for Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): plain
// values with their conversions and operators; nothing is encrypted.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		readonly int m_value;
		ObscuredInt(int value) { m_value = value; }
		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.m_value; }
		public static ObscuredInt operator ++(ObscuredInt v) { return v.m_value + 1; }
		public static ObscuredInt operator --(ObscuredInt v) { return v.m_value - 1; }
		public override string ToString() { return m_value.ToString(); }

		/// <summary>Nothing is encrypted, so there is no key to change.</summary>
		public void RandomizeCryptoKey() { }
	}

	public struct ObscuredBool
	{
		readonly bool m_value;
		ObscuredBool(bool value) { m_value = value; }
		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool value) { return value.m_value; }
		public override string ToString() { return m_value.ToString(); }
	}
}
