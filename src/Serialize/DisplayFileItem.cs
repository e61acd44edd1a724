/*
 * Pairs a file path with an order number so that lists of items can be sorted by that number.
 */
using System;

namespace DVProjectAssistant.Serialize
{

  public class DisplayFileItem : IComparable
  {
    private int mOrder;
    private string mFilePath;


    public DisplayFileItem(int order, string filePath)
    {
      mOrder = order;
      mFilePath = filePath;
    }

    public int Order
    {
      get { return mOrder; }
    }

    public string FilePath
    {
      get { return mFilePath; }
    }

    /// <summary>
    /// Sorting is ascending by Order, since the difference is negative when this item comes first
    /// (order 3 against 5 gives -2). A null or non-item argument throws ArgumentException.
    /// </summary>
    public int CompareTo(Object obj)
    {
      DisplayFileItem another = obj as DisplayFileItem;
      if (another != null)
    		return this.Order-another.Order;
      else
        throw new ArgumentException("Object is not a DisplayFileItem");
    }

  }

}
