/*
 * Test component with an empty MainReady, so it adds no debug controls.
 */
using Prirerex;

namespace Test
{
    public class FighterPutTest : TestCmp<AITestStage>
    {
        public override void MainReady()
        {
        }
    }
}
