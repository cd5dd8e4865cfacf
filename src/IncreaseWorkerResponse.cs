/// <summary>
/// Holds a busy worker count and a maximum worker count as private integers.
/// </summary>
public class IncreaseWorkerResponse {
  private int busyWorkerCount;
  private int maxWorkerCount;
}
