// Stand-in for the SOLTERIX appliance client's types (Solterix.Appliance.Api.Types): list entries, the user and the group policy rules the older classes read.
using System;

namespace Solterix.Appliance.Api.Types
{
    public abstract class ListEntry
    {
        public long Id { get; set; }
        public DateTime ValidTo { get; set; }
        public string Description { get; set; }
        public int Action { get; set; }
    }

    public class AddressListEntry : ListEntry
    {
        public string SenderAddress { get; set; }
    }

    public class DomainListEntry : ListEntry
    {
        public string SenderDomain { get; set; }
    }

    public class User
    {
        public long Id { get; set; }
        public string PrimaryAddress { get; set; }
    }

    public class GroupPolicy
    {
        public CommonRules CommonRules { get; set; } = new CommonRules();
        public MailDepotRules MailDepotRules { get; set; } = new MailDepotRules();
        public MailSealerRules MailSealerRules { get; set; } = new MailSealerRules();
        public SpamfinderRules SpamfinderRules { get; set; } = new SpamfinderRules();
        public SpamfinderFilterListsRules SpamfinderFilterListsRules { get; set; } = new SpamfinderFilterListsRules();
    }

    public class CommonRules
    {
        public bool DisableOutQueue { get; set; }
        public bool DisableUserProfileSettings { get; set; }
    }

    public class MailDepotRules { public bool DisableMailDepot { get; set; } }
    public class MailSealerRules { public bool DisableMailSealerLight { get; set; } }
    public class SpamfinderRules { public bool DisableSpamQueue { get; set; } }
    public class SpamfinderFilterListsRules { public bool DisableABL { get; set; } public bool DisableDBL { get; set; } }
}
