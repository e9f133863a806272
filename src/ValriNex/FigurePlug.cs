/*
 * Base for plugs of moving figures. Subclasses supply the figure, its info and its AI, and
 * stageItem simply returns the figure.
 */
using ValriNex.AI2;

namespace ValriNex
{
  /// <summary>
  /// 動くような図形のPlug
  /// </summary>
  public abstract class FigurePlug : StageItemPlug
  {
    //
    // 継承
    //

    public abstract FigureAI ai { get; }

    public abstract Figure figure { get; }

    public abstract FigureInfo figureInfo { get; }

    //
    // Plugから継承
    //

    public override StageItem stageItem { get { return figure; } }
  }
}
