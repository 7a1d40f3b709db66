/*
 * Turns the logged-in customer's tickets into collapsible groups, one for each ticket with no
 * parent, each holding a single item whose Description lists the ticket and its direct replies,
 * numbered from 1.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using GalsaNor.ViewModel;

namespace GalsaNorMobile.Class.ViewModel
{
    // A ticket's messages: the ticket, then its replies, each with its row, date and text.
    public class JobClassModel2
    {
        public IEnumerable Description { get; set; }
    }

    // A ticket of the logged-in customer over its messages.
    public class JobGroupViewModel2 : JobGroup<JobClassModel2>
    {
        public JobGroupViewModel2(string title, bool expanded) : base(title, expanded) { }

        public static ObservableCollection<JobGroupViewModel2> Contents
        {
            get
            {
                // Each read of Contents calls the service again on a pool thread, blocks until it
                // returns and builds a new collection. A failure there comes out of Result as an
                // AggregateException.
                var tickets = Task.Run(() => GalsaNor.Services.BLL.GetListTicketCustomer()).Result;
                var groups = new ObservableCollection<JobGroupViewModel2>();
                foreach (TicketViewModel ticket in tickets.Where(t => t.IdParent == null))
                {
                    // Takes only replies whose IdParent is this ticket's Id, in the service's
                    // order; a ticket with two replies gives rows R = 1, 2, 3, with the ticket
                    // itself as 1.
                    var messages = new[] { ticket }.Concat(tickets.Where(t => t.IdParent == ticket.Id))
                        .Select((t, i) => new { R = i + 1, t.CreateDate, t.Body }).ToList();
                    groups.Add(new JobGroupViewModel2(ticket.Title, false) { new JobClassModel2 { Description = messages } });
                }
                return groups;
            }
        }
    }
}
