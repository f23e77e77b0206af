/// <summary>
/// How a block type lets light and rays through: only Solid blocks hide the faces behind them
/// </summary>

public enum Transparency {
    Solid, SemiTransparent, Transparent
}
