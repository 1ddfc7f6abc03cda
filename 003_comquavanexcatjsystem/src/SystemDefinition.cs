using System;

namespace com.quavanex.catjsystem {

/// <summary>
/// Names of the system's parts, each with its own trace (CATTrace.getInstance).
/// </summary>
public sealed class SystemDefinition {
  public const String CATJSystem = "CATJSystem";

  private SystemDefinition() {
  }
}
}
