// Stand-in for UnityEngine.Hash128 (Unity engine): a 128-bit value made of four 32-bit parts, written as 32 hex digits.
namespace UnityEngine
{
    public struct Hash128 : System.IEquatable<Hash128>
    {
        private readonly uint _u0, _u1, _u2, _u3;

        public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3) { _u0 = u32_0; _u1 = u32_1; _u2 = u32_2; _u3 = u32_3; }

        public bool isValid => _u0 != 0 || _u1 != 0 || _u2 != 0 || _u3 != 0;
        public override string ToString() => $"{_u0:x8}{_u1:x8}{_u2:x8}{_u3:x8}";
        public bool Equals(Hash128 other) => _u0 == other._u0 && _u1 == other._u1 && _u2 == other._u2 && _u3 == other._u3;
        public override bool Equals(object obj) => obj is Hash128 h && Equals(h);
        public override int GetHashCode() => (int)(_u0 ^ _u1 ^ _u2 ^ _u3);
        public static bool operator ==(Hash128 a, Hash128 b) => a.Equals(b);
        public static bool operator !=(Hash128 a, Hash128 b) => !a.Equals(b);
    }
}
