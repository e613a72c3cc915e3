using Avalonia.Media;

namespace Alvavan.Setup;

/// <summary>One row of the left rail: number circle + label + state.</summary>
public sealed record StepRow(
    string Number,
    string Label,
    bool IsDone,
    bool IsNotDone,
    IBrush RowBg,
    IBrush LabelFg,
    IBrush CircleBg,
    IBrush CircleFg,
    IBrush CircleBorder);
