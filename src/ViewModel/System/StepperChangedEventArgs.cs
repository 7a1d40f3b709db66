/*
 * Carries a product id and its count change for a stepper event.
 */
namespace GalsaNor.ViewModel.System
{
    public class StepperChangedEventArgs : global::System.EventArgs
    {
        public decimal IdProduct { set; get; }
        public int CountChanged { set; get; }
    }
}
