CREATE TABLE IF NOT EXISTS address (
    address_id serial PRIMARY KEY,
    address_line1 text NOT NULL
);
