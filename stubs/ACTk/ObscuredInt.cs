// Stands in for Anti-Cheat Toolkit's ObscuredInt (CodeStage.AntiCheat.ObscuredTypes): an int kept as a plain value.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		private int m_value;

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt { m_value = value }; }
		public static implicit operator int(ObscuredInt value) { return value.m_value; }

		// The real one re-encrypts the value under a new key; a plain value has no key.
		public void RandomizeCryptoKey() { }

		public override string ToString() { return m_value.ToString(); }
	}
}
