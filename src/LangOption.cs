namespace Alvavan.Setup;

/// <summary>One row of the installer's in-window language menu: endonym + badge + current state.</summary>
public sealed record LangOption(string Code, string NativeName, string Badge, bool IsCurrent);
