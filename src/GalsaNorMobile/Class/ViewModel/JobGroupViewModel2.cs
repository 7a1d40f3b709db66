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

    // A ticket of the logged-in customer that opens and shuts over its messages.
    public class JobGroupViewModel2 : ObservableCollection<JobClassModel2>
    {
        public JobGroupViewModel2(string title, bool expanded)
        {
            Title = title;
            Expanded = expanded;
        }

        public string Title { get; set; }
        public bool Expanded { get; set; }
        public int JobItems { get; set; }
        public string StateIcon => Expanded ? "collapse" : "expand";

        public static ObservableCollection<JobGroupViewModel2> Contents
        {
            get
            {
                var tickets = Task.Run(() => GalsaNor.Services.BLL.GetListTicketCustomer()).Result;
                var groups = new ObservableCollection<JobGroupViewModel2>();
                foreach (TicketViewModel ticket in tickets.Where(t => t.IdParent == null))
                {
                    var messages = new[] { ticket }.Concat(tickets.Where(t => t.IdParent == ticket.Id))
                        .Select((t, i) => new { R = i + 1, t.CreateDate, t.Body }).ToList();
                    groups.Add(new JobGroupViewModel2(ticket.Title, false) { new JobClassModel2 { Description = messages } });
                }
                return groups;
            }
        }
    }
}
