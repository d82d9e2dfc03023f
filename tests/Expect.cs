using UnityEngine;
using Xunit;

namespace RalvoRo.Tests
{
    static class Expect
    {
        /// <summary>Positions and anchors come out of float math, so they are compared within a tolerance.</summary>
        public static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
        {
            Assert.True((expected - actual).magnitude < tolerance, string.Format("expected {0}, got {1}", expected, actual));
        }
    }
}
