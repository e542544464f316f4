using System;
using System.Collections.Generic;
using ralnotra.Utils.Phone;
using DevExpress.ExpressApp;

namespace FENNELIX.Utils.Telephony
{
    public class CallInfoBaseEventArgs : EventArgs
    {
        private IObjectSpace _ObjectSpace;
        private CallDirection _Direction;
        private string _PartnerNumber;
        private string _PartnerNumberNormalized;
        private IList<PhoneBookEntry> _PhoneBookEntries;
        public event EventHandler PhoneBookEntriesChanged;


        public CallInfoBaseEventArgs(CallDirection direction, string partnerNumber, CallReaction defaultReaction, Type callObjectType, string callDetailViewId, IObjectSpace os, int countryCode)
        {
            _Direction = direction;
            _PartnerNumber = partnerNumber;
            _PartnerNumberNormalized = ralnotra.Utils.AddressHelper.NormalizePhone(_PartnerNumber, countryCode);

            _ObjectSpace = os;
            this.Reaction = defaultReaction;
            this.CallBOType = callObjectType;
            this.CallDetailViewId = callDetailViewId;
        }

        public object CustomInfo { get; set; }

        public IObjectSpace ObjectSpace
        {
            get { return _ObjectSpace; }
        }

        public CallDirection Direction
        {
            get { return _Direction; }
        }

        /// <summary>
        /// The Telephone number of the partner (unnormalized as received from the switchboard/computer telephony client
        /// </summary>
        public string PartnerNumber
        {
            get { return _PartnerNumber; }
        }

        /// <summary>
        /// The normalized telephone number of the partner (normalized to E.164 format with optional trunk prefix and stripped off directory assistance prefix
        /// </summary>
        public string PartnerNumberNormalized
        {
            get { return _PartnerNumberNormalized; }
        }

        /// <summary>
        /// The name of the partner (corresponds to the distinct phone call recipient or call originator or null)
        /// </summary>
        public string PartnerName { get; set; }

        public string OwnNumber { get; set; }

        public string OwnName { get; set; }

        /// <summary>
        /// contains HTML formatted info on the partner
        /// </summary>
        public string PartnerInfoHtml { get; set; }

        public System.Drawing.Image CallIcon { get; set; }

        public CallReaction Reaction { get; set; }

        public Type CallBOType { get; set; }
        public object CallBO { get; set; }
        public string CallDetailViewId { get; set; }
        public bool InitiatedBySoftware { get; set; }

        public IList<PhoneBookEntry> PhoneBookEntries
        {
            get { return _PhoneBookEntries; } 
            set 
            { 
                _PhoneBookEntries = value;
                if (PhoneBookEntriesChanged != null)
                    PhoneBookEntriesChanged(this, EventArgs.Empty);
            }
        }
    }



}
