// Replaces FourCC of the SharpAvi library: a four-character code of RIFF/AVI chunks and codecs.
namespace SharpAvi
{
    public struct FourCC
    {
        public FourCC(string code)
        {
            code = code.PadRight(4);
            Value = (uint)(code[0] | code[1] << 8 | code[2] << 16 | code[3] << 24);
        }

        public uint Value { get; }

        public override string ToString() => new string(new[] { (char)(Value & 0xFF), (char)(Value >> 8 & 0xFF), (char)(Value >> 16 & 0xFF), (char)(Value >> 24) });
    }
}
