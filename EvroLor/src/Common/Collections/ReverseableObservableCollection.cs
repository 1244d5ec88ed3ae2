/*
 * Observable collection that reverses in place by moving the last item to each index in turn:
 * [a,b,c] becomes [c,a,b], then [c,b,a].
 */
using System.Collections.ObjectModel;

namespace Evrolor.Common.Collections
{
    public class ReverseableObservableCollection<T> : ObservableCollection<T>
    {
        private void Reverse()
        {
            for (int j = 0; j < Count; j++)
              {
                Move(Count - 1, j);
              }
        }
    }
}
