using System;
using System.Linq;
using System.Text;
using LZ4;
using LZ4.Services;
using UnityEngine;
using Xunit;

public class UtilityTests
{
    // LineIntersection: the crossing point, and SetPoints handing the cloud on at the next Update.
    [Fact]
    public void SegmentsMeetAndCloudReachesParticleSystem()
    {
        var p = Vector2.zero;
        Assert.True(Test.LineIntersection(new Vector2(0, 0), new Vector2(2, 2), new Vector2(0, 2), new Vector2(2, 0), ref p));
        Assert.Equal(new Vector2(1, 1), p);

        Play.Fresh();
        var ps = new GameObject().AddComponent<ParticleSystem>();
        var test = ps.gameObject.AddComponent<Test>();
        Host.Frames(1);
        var colors = new[] { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1, 0.5f) };
        test.SetPoints(new[] { new Vector3(1, 2, 3), new Vector3(4, 5, 6), new Vector3(7, 8, 9) }, colors);
        Assert.Empty(ps.particles);
        Host.Frames(1);
        Assert.Equal(3, ps.particles.Length);
        Assert.Equal(new Vector3(4, 5, 6), ps.particles[1].position);
        Assert.Equal(colors, ps.particles.Select(q => q.color));
    }

    // Branches; a miss leaves the point at (7,7).
    [Theory]
    [InlineData(0, 0, 4, 0, 1, 1, 1, -3, true, 1, 0)]    // negative denominator
    [InlineData(0, 0, 4, 0, 1, -3, 1, 1, true, 1, 0)]    // positive denominator
    [InlineData(0, 2, 2, 0, 0, 0, 2, 2, true, 1, 1)]     // positive denominator
    [InlineData(0, 0, 2, 2, 2, 2, 4, 0, true, 2, 2)]     // touching at end points
    [InlineData(0, 0, 4, 0, 2, 0, 2, 3, true, 2, 0)]     // one end on the other segment
    [InlineData(0, 0, 2, 2, 1, 0, 3, 2, false, 7, 7)]    // parallel
    [InlineData(0, 0, 2, 2, 1, 1, 3, 3, false, 7, 7)]    // collinear, overlapping
    [InlineData(0, 0, 1, 1, 2, 2, 3, 0, false, 7, 7)]    // boxes apart in x
    [InlineData(0, 0, 1, 1, 0, 3, 1, 2, false, 7, 7)]    // boxes apart in y
    [InlineData(0, 0, 2, 2, 0, 1, 0.5f, 2, false, 7, 7)] // boxes overlap, lines meet outside
    public void LineIntersectionBranches(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4, bool hit, float x, float y)
    {
        var p = new Vector2(7, 7);
        Assert.Equal(hit, Test.LineIntersection(new Vector2(x1, y1), new Vector2(x2, y2), new Vector2(x3, y3), new Vector2(x4, y4), ref p));
        Assert.Equal(new Vector2(x, y), p);
    }

    static ILZ4Service[] Services() { return new ILZ4Service[] { new Safe32LZ4Service(), new Safe64LZ4Service() }; }

    static readonly byte[] Text = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("The quick brown fox jumps over the lazy dog. ", 240))[..10240]);

    static byte[] Encode(ILZ4Service s, bool hc)
    {
        var buf = new byte[Text.Length + Text.Length / 255 + 16];
        int n = hc ? s.EncodeHC(Text, 0, Text.Length, buf, 0, buf.Length) : s.Encode(Text, 0, Text.Length, buf, 0, buf.Length);
        Assert.InRange(n, 1, Text.Length / 4);
        return buf[..n];
    }

    // LZ4: plain and HC round-trip through both services; HC is no longer.
    [Fact]
    public void Lz4RoundTrips()
    {
        foreach (var s in Services())
        {
            byte[] plain = Encode(s, false), hc = Encode(s, true);
            Assert.True(hc.Length <= plain.Length, s.CodecName);
            foreach (var block in new[] { plain, hc })
            {
                var output = new byte[Text.Length];
                Assert.Equal(Text.Length, s.Decode(block, 0, block.Length, output, 0, output.Length, true));
                Assert.Equal(Text, output);
            }
        }
    }

    [Fact]
    public void Lz4Failures()
    {
        foreach (var s in Services())
        {
            var small = new byte[16];
            Assert.Equal(0, s.Encode(Text, 0, Text.Length, small, 0, small.Length));
            Assert.Equal(0, s.EncodeHC(Text, 0, Text.Length, small, 0, small.Length));

            var block = Encode(s, false);
            var output = new byte[Text.Length + 10];
            Assert.Equal(Text.Length, s.Decode(block, 0, block.Length, output, 0, output.Length, false));
            Assert.Throws<ArgumentException>(() => s.Decode(block, 0, block.Length, output, 0, output.Length, true));
            // An LZ4 block ends in at least 5 literals: cutting 3 leaves the last run short.
            Assert.Throws<ArgumentException>(() => s.Decode(block, 0, block.Length - 3, output, 0, output.Length, false));
            Assert.Throws<ArgumentException>(() => s.Decode(new byte[] { 0x00, 0xFF, 0xFF }, 0, 3, output, 0, output.Length, false));  // offset 65535 reaches before the start
        }
    }
}
