/*
 * Holds one project's game client token with its label, type, creation and expiry times, and
 * creating user id, as plain settable properties.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace NordaDor.DTOs
{
    public class GameClientTokenDto
    {
        public int ProjectId { get; set; }
        /// <summary>
        /// Label and Token start as empty strings, not null.
        /// </summary>
        public string Label { get; set; } = "";
        public string Token { get; set; } = "";
        public GameClientTokenType Type { get; set; }
        public DateTime CreatedTime { get; set; }
        public DateTime ExpiryTime { get; set; }
        public int CreatedByUserId { get; set; }
    }
}
