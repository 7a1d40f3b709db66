/*
 * Pairs a product id with a count, without change notification.
 */
namespace GalsaNor.ViewModel.System
{
   public class ListBagViewModel
    {
        public decimal IdProduct { get; set; }
        public int Tedad { get; set; }
    }
}
