using System;

namespace Dorleren.Omt.Express.Models
{
    /// <summary>
    /// Identifies a card in a device that currently has updates being applied.
    /// </summary>
    public class UpdatableSdCard
    {
        /// <summary>
        /// GUID of the card.
        /// </summary>
        public Guid CardId { get; }

        /// <summary>
        /// Display Name of the card.
        /// </summary>
        public string DisplayName { get; }

        /// <summary>
        /// Constructs the updatable card.
        /// </summary>
        /// <param name="cardId">GUID of the card.</param>
        /// <param name="displayName">Display Name of the card.</param>
        public UpdatableSdCard(Guid cardId, string displayName)
        {
            CardId = cardId;
            DisplayName = displayName;
        }

        /// <summary>
        /// Two cards are equal only when both the id and the display name match; a renamed card is
        /// not equal to its former self.
        /// </summary>
        public override bool Equals(object obj)
        {
            var sdCard = obj as UpdatableSdCard;
            return sdCard != null &&
                   CardId == sdCard.CardId &&
                   DisplayName == sdCard.DisplayName;
        }

        /// <summary>
        /// Uses the same two fields as Equals so equal cards hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(CardId, DisplayName);
        }
    }
}
