namespace QuameTix.Protocols.BACNET {
}
