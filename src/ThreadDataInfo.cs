/// <summary>
/// Holds a start, an end and an index, all set by the constructor.
/// </summary>
public class ThreadDataInfo {
  public int start;
  public int end;
  public int index;

  public ThreadDataInfo(int start, int end, int index) {
    this.start = start;
    this.end = end;
    this.index = index;
  }
}
